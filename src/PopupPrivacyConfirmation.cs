/*
 * Asks for privacy consent: yes records the PRIVACY_POLICY_ACCEPTED flag, applies GDPR compliance
 * through the ad mediation manager, dismisses and raises OnPopupClosed; no dismisses and raises
 * the same event without setting the flag. Two buttons open the terms of use and privacy policy
 * URLs. The accept checkbox switches the yes button's disabled state and label, and SetData starts
 * both in the unchecked state.
 */
using UnityEngine;

public class PopupPrivacyConfirmation : PopupBase
{
	public delegate void PopupClosed();
	/// <summary>
	/// Raised for both yes and no with no argument; the accepted flag is what tells the outcomes
	/// apart.
	/// </summary>
	public static event PopupClosed OnPopupClosed;

	public tk2dUIItem noButton;
	public tk2dUIItem yesButton;
	public UpDownDisabledButton yesUpDownDisabledButton;
	public tk2dUIItem termsOfUseButton;
	public tk2dUIItem privacyPolicyButton;
	public tk2dUIToggleButton acceptButton;
	public TMPro.TextMeshPro messageLabel;
	public TMPro.TextMeshPro agreeButtonLabel;

	void OnEnable()
	{
		noButton.OnClick += HandleNoClicked;
		yesButton.OnClick += HandleYesClicked;
		termsOfUseButton.OnClick += HandleTermsOfUseClicked;
		privacyPolicyButton.OnClick += HandlePrivacyPolicyClicked;
		acceptButton.OnToggle += AcceptButtonToggled;
	}
	void OnDisable()
	{
		noButton.OnClick -= HandleNoClicked;
		yesButton.OnClick -= HandleYesClicked;
		termsOfUseButton.OnClick -= HandleTermsOfUseClicked;
		privacyPolicyButton.OnClick -= HandlePrivacyPolicyClicked;
		acceptButton.OnToggle -= AcceptButtonToggled;
	}
	
	void HandleNoClicked()
	{
		Singleton<PopupManager>.Instance.DismissPopup();

		if (OnPopupClosed != null)
			OnPopupClosed();
	}
	void HandleYesClicked()
	{
		// Consent is recorded before the ad manager is told and before listeners of OnPopupClosed
		// run.
		Singleton<PlayerDataManager>.Instance.SetFlag(FlagType.PRIVACY_POLICY_ACCEPTED);
		
		AdMediationManagerBase.manager.SetGdprCompliance();

		Singleton<PopupManager>.Instance.DismissPopup();

		if (OnPopupClosed != null)
			OnPopupClosed();
	}

	void HandleTermsOfUseClicked()
	{
		Application.OpenURL(Constants.URL_EULA);
	}
	void HandlePrivacyPolicyClicked()
	{
		Application.OpenURL(Constants.URL_PRIVACY_POLICY);
	}

	void AcceptButtonToggled(tk2dUIToggleButton toggleButton)
	{
		// The on and off branches set the disabled state and label as a pair, so the two always
		// match the checkbox.
		if (toggleButton.IsOn)
		{
			yesUpDownDisabledButton.disabled = false;
			agreeButtonLabel.text = L.Get("PrivacyConfirmationAgreeAfterCheckboxChecked");
		}
		else
		{
			yesUpDownDisabledButton.disabled = true;
			agreeButtonLabel.text = L.Get("PrivacyConfirmationAgreeBeforeCheckboxChecked");
		}
	}

	public override void SetData(IGuiData thePopupData)
	{
		base.SetData(thePopupData);

		// Matches the off branch of AcceptButtonToggled, so the popup opens as if the checkbox
		// were unchecked.
		yesUpDownDisabledButton.disabled = true;
		agreeButtonLabel.text = L.Get("PrivacyConfirmationAgreeBeforeCheckboxChecked");
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
}
