/*
 * Shows a heading and message taken from PopupDataMessageOneButton, with one okay button that
 * dismisses the popup through PopupManager; the click handler is attached while enabled and
 * removed when disabled.
 */
using UnityEngine;

public class PopupMessageOneButton : PopupBase
{
	public tk2dUIItem okayButton;
	public TMPro.TextMeshPro headingLabel;
	public TMPro.TextMeshPro messageLabel;

	private void OnEnable()
	{
		okayButton.OnClick += HandleOkayClicked;
	}
	private void OnDisable()
	{
		okayButton.OnClick -= HandleOkayClicked;
	}

	private void HandleOkayClicked()
	{
		Singleton<PopupManager>.Instance.DismissPopup();
	}

	public override void SetData(IGuiData thePopupData)
	{
		base.SetData(thePopupData);

		var thePopupSpecificData = thePopupData as PopupDataMessageOneButton;

		headingLabel.text = thePopupSpecificData.headingText;
		messageLabel.text = thePopupSpecificData.message;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
}
