/*
 * Shows one digger's details in a full-screen popup: name, level, damage with multipliers applied,
 * description, upgrade list, an animated character and the player's money. SetData must run first;
 * it sizes the layout, caches the digger definition and its data, fills the labels, and takes a
 * character from DiggerDetailsSpineManager, moving it under this popup. While enabled, the popup
 * listens for damage and money events to keep those two labels current. Closing by button or
 * Escape dismisses it and raises OnDiggerDetailsPopupClosed with the digger's defId, and OnDestroy
 * gives the character back.
 */
using System;
using UnityEngine;

public class PopupDiggerDetails : PopupBase
{
	public tk2dSlicedSprite listBgSprite;
	public TMPro.TextMeshPro moneyLabel;
	public TMPro.TextMeshPro diggerNameLabel;
	public TMPro.TextMeshPro diggerLevelLabel;
	public TMPro.TextMeshPro diggerDpsLabel;
	public TMPro.TextMeshPro diggerDescriptionLabel;
	public tk2dUIItem closeButton;
	public DiggerUpgradesScrollingList scrollingList;
	public tk2dUILayout uiLayout;
	public GameObject diggerSpinePosition;

	public delegate void DiggerDetailsPopupClosed(int diggerDefId);
	/// <summary>
	/// Static, so subscribers hear about every instance closing; the argument is the defId of the
	/// digger that was shown.
	/// </summary>
	public static event DiggerDetailsPopupClosed OnDiggerDetailsPopupClosed;

	private DefDigger mDiggerDef;
	private DataDigger mDiggerData;
	/// <summary>
	/// Borrowed from DiggerDetailsSpineManager in SetData and returned by defId in OnDestroy.
	/// </summary>
	private DiggerForDetailsPopup mDiggerSpineCharacter;

	/// <summary>
	/// Each subscription is removed in OnDisable, so the static Player and PlayerDataManager events
	/// stop calling this popup once it is disabled.
	/// </summary>
	void OnEnable()
	{
		closeButton.OnClick += HandleCloseClicked;
		Player.OnDpsModified += HandleDpsModified;
		Player.OnDiggerDamageMultiplierModified += HandleDiggerDamageMultiplierModified;
		PlayerDataManager.OnMoneyModified += HandleMoneyModified;
	}
	void OnDisable()
	{
		closeButton.OnClick -= HandleCloseClicked;
		Player.OnDpsModified -= HandleDpsModified;
		Player.OnDiggerDamageMultiplierModified -= HandleDiggerDamageMultiplierModified;
		PlayerDataManager.OnMoneyModified -= HandleMoneyModified;
	}

	void HandleCloseClicked()
	{
		// The popup is dismissed first, so listeners of the event run after dismissal.
		Singleton<PopupManager>.Instance.DismissPopup();
		if (OnDiggerDetailsPopupClosed != null)
			OnDiggerDetailsPopupClosed(mDiggerDef.defId);
	}
	void HandleDpsModified()
	{
		var curPlayer = Singleton<ClickGame>.Instance.player;
		// Damage is the unmultiplied dps times this digger's own multiplier times the global
		// digger multiplier, e.g. 10 x 2 x 1.5 rounds to 30 before formatting.
		diggerDpsLabel.text = L.Get("DiggerDamage").Replace("[num]", System.Math.Round(mDiggerData.currentDpsNoMultipliers * curPlayer.DpsMultiplierForDigger(mDiggerDef.defId) * curPlayer.totalDiggerDamageMultiplier).SpecialFormat());
	}
	void HandleDiggerDamageMultiplierModified()
	{
		var curPlayer = Singleton<ClickGame>.Instance.player;
		diggerDpsLabel.text = L.Get("DiggerDamage").Replace("[num]", System.Math.Round(mDiggerData.currentDpsNoMultipliers * curPlayer.DpsMultiplierForDigger(mDiggerDef.defId) * curPlayer.totalDiggerDamageMultiplier).SpecialFormat());
	}
	void HandleMoneyModified (double totalMoney, double deltaMoney)
	{
		moneyLabel.text = totalMoney.SpecialFormat();
	}

	public override void SetData(IGuiData thePopupData)
	{
		// Bounds run from x 5 to 352 and from y 5 up by the computed full-screen height; this
		// happens before base.SetData and before any label is filled.
		float totalDesiredHeight = CalculateFullScreenPopupHeightToUse();
		float bottomY = 5f;
		uiLayout.SetBounds(new Vector3(5f, bottomY, 0f), new Vector3(352f, bottomY + totalDesiredHeight));
		
		base.SetData(thePopupData);

		// Callers must pass a PopupDataDiggerDetails; with any other type this cast gives null.
		var thePopupSpecificData = thePopupData as PopupDataDiggerDetails;

		mDiggerDef = thePopupSpecificData.diggerDef;
		mDiggerData = mDiggerDef.diggerData;

		var curPlayer = Singleton<ClickGame>.Instance.player;

		diggerNameLabel.text = mDiggerDef.name;
		diggerLevelLabel.text = L.Get("DiggerLevel").Replace("[num]", mDiggerData.level.ToString());
		diggerDpsLabel.text = L.Get("DiggerDamage").Replace("[num]", System.Math.Round(mDiggerData.currentDpsNoMultipliers * curPlayer.DpsMultiplierForDigger(mDiggerDef.defId) * curPlayer.totalDiggerDamageMultiplier).SpecialFormat());
		diggerDescriptionLabel.text = mDiggerDef.description;

		scrollingList.SetDiggerDef(mDiggerDef);
		// The list's visible length is the background height less one vertical item gap.
		scrollingList.SetVisibleAreaLength(listBgSprite.GetHeight() - scrollingList.itemGapVertical);

		mDiggerSpineCharacter = Singleton<DiggerDetailsSpineManager>.Instance.GetDigger(mDiggerDef.defId);
		// Parenting ties the character to this popup's hierarchy; its own offset is added to the
		// anchor object's world position, and z is then set to 0.
		mDiggerSpineCharacter.transform.SetParent(this.transform);
		mDiggerSpineCharacter.transform.SetPositionXY(mDiggerSpineCharacter.offsetX + diggerSpinePosition.transform.GetPositionX(),
		                                              mDiggerSpineCharacter.offsetY + diggerSpinePosition.transform.GetPositionY());
		mDiggerSpineCharacter.transform.SetPositionZ(0f);

		moneyLabel.text = Singleton<PlayerDataManager>.Instance.curMoney.SpecialFormat();
	}

	private void Update()
	{
		// Escape is ignored while a modal dialog or callout is showing, so it only closes this
		// popup when nothing sits above it.
		if (UnityEngine.Input.GetKeyDown(KeyCode.Escape) && !Singleton<ModalDialogManager>.Instance.dialogIsShowing && !Singleton<CalloutManager>.Instance.calloutIsShowing)
		{
			HandleCloseClicked();
		}
	}

	protected override void OnDestroy()
	{
		// Guarded by exists so that, if the manager is already gone, the character is not
		// returned.
		if (Singleton<DiggerDetailsSpineManager>.exists)
			Singleton<DiggerDetailsSpineManager>.Instance.ReturnDigger(mDiggerDef.defId);

		base.OnDestroy();
	}
}
