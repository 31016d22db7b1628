/*
 * Confirms a prestige and shows its effect: current and pending fossils, diamonds, prestige count,
 * and the damage multiplier before and after, in paired labels for the normal and the
 * double-fossils outcome. The plain yes button dismisses, logs and calls
 * ClickGame.Prestige(false). The double-fossils button compares diamonds with the cost from
 * diamond boost def 0: if short, it offers the diamond store; otherwise it shows a currency
 * confirmation whose callback spends the diamonds, dismisses and calls Prestige(true). RefreshUi
 * rebuilds every label and runs from SetData and whenever fossils, diamonds or the hero damage
 * multiplier change.
 */
using System;
using UnityEngine;

public class PopupPrestigeDetails : PopupBase
{
	public tk2dUIItem yesButton;
	public tk2dUIItem yesButtonDoubleFossils;
	public tk2dUIItem closeButton;
	public TMPro.TextMeshPro doubleFossilsButtonDiamondLabel;
	public TMPro.TextMeshPro playerFossilsLabel;
	public TMPro.TextMeshPro playerDiamondsLabel;
	public TMPro.TextMeshPro numTimesPrestigedLabel;
	public TMPro.TextMeshPro pendingFossilCountLabel;
	public TMPro.TextMeshPro pendingFossilCountLabel2;
	public TMPro.TextMeshPro totalFossilsAfterPrestigeLabel;
	public TMPro.TextMeshPro totalFossilsAfterPrestigeLabel2;
	public TMPro.TextMeshPro damageBonusPerFossilLabel;
	public TMPro.TextMeshPro damageBonusPerFossilLabel2;
	public TMPro.TextMeshPro totalDamageIncreaseBeforePrestigeLabel;
	public TMPro.TextMeshPro totalDamageIncreaseBeforePrestigeLabel2;
	public TMPro.TextMeshPro totalDamageIncreaseAfterPrestigeLabel;
	public TMPro.TextMeshPro totalDamageIncreaseAfterPrestigeLabel2;

	/// <summary>
	/// All six hooks are undone in OnDisable, so the static PlayerDataManager and Player events
	/// stop refreshing this popup once it is disabled.
	/// </summary>
	private void OnEnable()
	{
		closeButton.OnClick += HandleCloseClicked;
		yesButton.OnClick += HandleYesClicked;
		yesButtonDoubleFossils.OnClick += HandleYesDoubleFossilsClicked;
		PlayerDataManager.OnFossilsModified += HandleFossilsModified;
		PlayerDataManager.OnDiamondsModified += HandleDiamondsModified;
		Player.OnHeroDamageMultiplierModified += HandleHeroDamageMultiplierModified;
	}
	private void OnDisable()
	{
		closeButton.OnClick -= HandleCloseClicked;
		yesButton.OnClick -= HandleYesClicked;
		yesButtonDoubleFossils.OnClick -= HandleYesDoubleFossilsClicked;
		PlayerDataManager.OnFossilsModified -= HandleFossilsModified;
		PlayerDataManager.OnDiamondsModified -= HandleDiamondsModified;
		Player.OnHeroDamageMultiplierModified -= HandleHeroDamageMultiplierModified;
	}

	private void HandleCloseClicked()
	{
		Singleton<PopupManager>.Instance.DismissPopup();
	}
	
	private void HandleYesClicked()
	{
		// Order is dismiss, log, then prestige; DoubleFossilsYesClickedCB keeps the same order.
		Singleton<PopupManager>.Instance.DismissPopup();

		if(Constants.LOG_ANALYTICS)
		{
			Singleton<AnalyticsManager>.Instance.LogPlayerPrestiged();  // Don't bother tracking Free Prestige that stems from Premium Pack
		}

		Singleton<ClickGame>.Instance.Prestige(false);
	}

	private void HandleYesDoubleFossilsClicked()
	{
		// This check only picks which dialog to show; no diamonds are spent until
		// DoubleFossilsYesClickedCB runs.
		if (Singleton<PlayerDataManager>.Instance.curDiamonds < doubleFossilsDiamondCost)
		{
			string dialogBody = L.Get("DialogNotEnoughDiamonds");
			
			// Only one callback is supplied, ShowDiamondStorePopupCB; the other callback slot is
			// null.
			var data = new DialogDataYesNo(L.Get("DialogNotEnoughDiamondsTitle"), dialogBody, null, ShowDiamondStorePopupCB, L.Get("ButtonNo"), L.Get("ButtonYes"));
			Singleton<ModalDialogManager>.Instance.ShowDialog<DialogYesNo>("Not enough diamonds", data, true, 0.7f);
			
			SoundEffect.Play ("purchase_not_enough_money");
			return;
		}

		SoundEffect.Play ("button_click");

		// Fills the confirmation text with the pending fossils and their double, e.g. 40 and 80.
		string formattedBody = L.Get("PrestigeDetailsDoubleFossilsConfirmation").Replace("[original]", Singleton<PlayerDataManager>.Instance.curPendingPrestigeFossils.SpecialFormat()).Replace("[double]", (Singleton<PlayerDataManager>.Instance.curPendingPrestigeFossils*2d).SpecialFormat());

		// The first callback is an empty lambda; the second is DoubleFossilsYesClickedCB, which
		// spends the diamonds and runs the prestige.
		var myData = new DialogDataYesNoCurrency(ItemDropType.DIAMOND, doubleFossilsDiamondCost, formattedBody, () =>{}, DoubleFossilsYesClickedCB, L.Get("ButtonNo"), L.Get("ButtonYes"));
		Singleton<ModalDialogManager>.Instance.ShowDialog<DialogYesNoCurrency>("Confirming pay for double fossils on Big Bang", myData, true, 0.7f);
	}
	
	void ShowDiamondStorePopupCB ()
	{
		// Closes the modal dialog and this popup before pushing the diamond store onto the popup
		// stack.
		Singleton<ModalDialogManager>.Instance.CloseDialog();
		
		Singleton<PopupManager>.Instance.DismissPopup();
		
		var popupData = new PopupDataDiamondStore(UiTransitionType.None);
		Singleton<PopupManager>.Instance.ShowPopupOnStack<PopupDiamondStore>(popupData, true, 0.8f);
	}

	/// <summary>
	/// Read from diamond boost def 0 on each access, so the check, the dialog, the spend and the
	/// button label all use the def's current value.
	/// </summary>
	private int doubleFossilsDiamondCost
	{
		get
		{
			return Singleton<DefDataManager>.Instance.GetDiamondBoostDef(0).diamondCost;
		}
	}

	private void DoubleFossilsYesClickedCB()
	{
		// Diamonds are spent only here, after confirmation, and before Prestige(true) is called.
		Singleton<PlayerDataManager>.Instance.SpendDiamonds(doubleFossilsDiamondCost);
		Singleton<PopupManager>.Instance.DismissPopup();

		if(Constants.LOG_ANALYTICS)
		{
			Singleton<AnalyticsManager>.Instance.LogPlayerPrestiged();
			// The pending fossil count logged is the one read here, before Prestige(true) runs.
			Singleton<AnalyticsManager>.Instance.LogPayForDoubleFossilsOnBigBang(doubleFossilsDiamondCost, Singleton<PlayerDataManager>.Instance.curPendingPrestigeFossils);
		}
		Singleton<ClickGame>.Instance.Prestige(true /*double fossils*/);
	}

	void HandleFossilsModified ()
	{
		RefreshUi();
	}

	void HandleDiamondsModified (int totalDiamonds, int deltaDiamonds)
	{
		RefreshUi();
	}

	void HandleHeroDamageMultiplierModified ()
	{
		RefreshUi();
	}

	/// <summary>
	/// This popup reads nothing from thePopupData; every label comes from current player state.
	/// </summary>
	public override void SetData(IGuiData thePopupData)
	{
		base.SetData(thePopupData);
		RefreshUi();
	}
	
	/// <summary>
	/// Rebuilds all labels each time; the event handlers ignore their arguments and call this.
	/// </summary>
	void RefreshUi()
	{
		var curPlayer = Singleton<ClickGame>.Instance.player;		// Need a player to evaluate damage
		var playerDataManager = Singleton<PlayerDataManager>.Instance;
		var pendingFossils = playerDataManager.curPendingPrestigeFossils;
		// The doubled count feeds each label whose name ends in 2, the double-fossils column.
		var pendingFossilsDoubled = pendingFossils*2d;

		playerFossilsLabel.text = L.Get("HudFossils").Replace("[current]", playerDataManager.curFossils.SpecialFormat()).Replace("[prestige]", pendingFossils.SpecialFormat());
		playerDiamondsLabel.text = playerDataManager.curDiamonds.ToString();

		numTimesPrestigedLabel.text = L.Get("PrestigeDetailsNumTimesPrestiged").Replace("[num]", GameStatTypeWrapper.FormatValueForDisplay(GameStatType.NUM_TIMES_PRESTIGED, playerDataManager.ReadStat(GameStatType.NUM_TIMES_PRESTIGED)));

		// Damage multiplier is 1 + Fossils * (% from corresponding upgrade)
		double damageMultBeforePrestige = 1d + playerDataManager.curFossils*(curPlayer.totalFossilDamageBonusPercent/100d);
		// E.g. 100 current and 50 pending fossils at 10% each: before is 1 + 100 x 0.1 = 11, after
		// is 16, and doubled is 1 + 200 x 0.1 = 21.
		double damageMultAfterPrestige = 1d + (pendingFossils + playerDataManager.curFossils)*(curPlayer.totalFossilDamageBonusPercent/100d);
		double damageMultAfterPrestigeDoubled = 1d + (pendingFossilsDoubled+ playerDataManager.curFossils)*(curPlayer.totalFossilDamageBonusPercent/100d);

		pendingFossilCountLabel.text = pendingFossils.SpecialFormat();
		pendingFossilCountLabel2.text = pendingFossilsDoubled.SpecialFormat();

		totalFossilsAfterPrestigeLabel.text = (playerDataManager.curFossils + pendingFossils).SpecialFormat();
		totalFossilsAfterPrestigeLabel2.text = (playerDataManager.curFossils + pendingFossilsDoubled).SpecialFormat();

		damageBonusPerFossilLabel.text = L.Get("PrestigeDetailsDamageBonusPerFossilValue").Replace("[value]", curPlayer.totalFossilDamageBonusPercent.ToString("0.##"));
		damageBonusPerFossilLabel2.text = L.Get("PrestigeDetailsDamageBonusPerFossilValue").Replace("[value]", curPlayer.totalFossilDamageBonusPercent.ToString("0.##"));

		// Below 1000 the value shows two decimals, e.g. 11.00; from 1000 up it shows a whole
		// number with group separators, e.g. 1,234.
		if (damageMultBeforePrestige < 1000d)
		{
			// Both columns get the same before-prestige value, since doubling changes only the
			// after-prestige values.
			totalDamageIncreaseBeforePrestigeLabel.text = L.Get("PrestigeDetailsTotalDamageMultiplier").Replace("[value]", damageMultBeforePrestige.ToString("0.00"));
			totalDamageIncreaseBeforePrestigeLabel2.text = L.Get("PrestigeDetailsTotalDamageMultiplier").Replace("[value]", damageMultBeforePrestige.ToString("0.00"));
		}
		else
		{
			totalDamageIncreaseBeforePrestigeLabel.text = L.Get("PrestigeDetailsTotalDamageMultiplier").Replace("[value]", damageMultBeforePrestige.ToString("0,0"));
			totalDamageIncreaseBeforePrestigeLabel2.text = L.Get("PrestigeDetailsTotalDamageMultiplier").Replace("[value]", damageMultBeforePrestige.ToString("0,0"));
		}

		if (damageMultAfterPrestige < 1000d)
		{
			totalDamageIncreaseAfterPrestigeLabel.text = L.Get("PrestigeDetailsTotalDamageMultiplier").Replace("[value]", damageMultAfterPrestige.ToString("0.00"));
		}
		else
		{
			totalDamageIncreaseAfterPrestigeLabel.text = L.Get("PrestigeDetailsTotalDamageMultiplier").Replace("[value]", damageMultAfterPrestige.ToString("0,0"));
		}
		
		if (damageMultAfterPrestigeDoubled < 1000d)
		{
			totalDamageIncreaseAfterPrestigeLabel2.text = L.Get("PrestigeDetailsTotalDamageMultiplier").Replace("[value]", damageMultAfterPrestigeDoubled.ToString("0.00"));
		}
		else
		{
			totalDamageIncreaseAfterPrestigeLabel2.text = L.Get("PrestigeDetailsTotalDamageMultiplier").Replace("[value]", damageMultAfterPrestigeDoubled.ToString("0,0"));
		}

		// The button shows the same cost that is checked when it is clicked.
		doubleFossilsButtonDiamondLabel.text = doubleFossilsDiamondCost.ToString();
	}

	private void Update()
	{
		// Escape is ignored while a confirmation or callout is open, so it won't close this popup
		// from underneath a dialog.
		if (UnityEngine.Input.GetKeyDown(KeyCode.Escape) && !Singleton<ModalDialogManager>.Instance.dialogIsShowing && !Singleton<CalloutManager>.Instance.calloutIsShowing)
		{
			HandleCloseClicked();
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
}
