/*
 * Drives the boss popup: it fills labels, sprites and buttons from a boss definition, keeps the
 * time bar and the ruby-drop ad button current, and leads the player into the claim-rewards dialog
 * when the fight ends. SetData loads the boss and builds the first view. Update ticks once a
 * second and handles Escape. A finished fight shows the claim dialog at once, or sets
 * mKeepTryingToShowRewardsDialog while a dialog, callout or purchase is on top; the dialog's close
 * callbacks or Update then show it. Closing the claim dialog raises OnBossRewardsDialogClosed,
 * dismisses the popup, then raises OnBossesPopupClosed.
 */
using TMPro;
using UnityEngine;

public class PopupBosses : PopupBase
{
	public delegate void BossesPopupClosed();

	/// <summary>
	/// Raised after the popup is dismissed, both from the close button or Escape and after the
	/// claim dialog closes.
	/// </summary>
	public static event BossesPopupClosed OnBossesPopupClosed;

	public delegate void BossRewardsDialogClosed();

	/// <summary>
	/// Raised before the popup is dismissed, so listeners run while it is still the current popup.
	/// </summary>
	public static event BossRewardsDialogClosed OnBossRewardsDialogClosed;

	public TextMeshPro descLabelWhenButtonShowing;

	public TextMeshPro descLabelWhenButtonHidden;

	public TextMeshPro bossNumberLabel;

	public TextMeshPro playerRubiesLabel;

	public TextMeshPro bossRubiesLabel;

	public tk2dUIItem closeButton;

	public tk2dUILayout uiLayout;

	public ProgressBarSimple timeRemainingProgressBarSimple;

	public TextMeshPro timeRemainingLabel;

	public tk2dUIItem buyRubyPackButton;

	public tk2dUIItem increaseRubyDropChanceWithAdButton;

	public UpDownDisabledButton increaseRubyDropChanceWithAdsButtonUpDownDisabledButton;

	public TextMeshPro increaseRubyDropChanceWithAdButtonLabel;

	public tk2dSprite playerVsSprite;

	public tk2dSprite bossVsSprite;

	public TextMeshPro playerNameLabel;

	public TextMeshPro bossNameLabel;

	public tk2dSprite rewardWinStatBonusSprite;

	public TextMeshPro debugInfoLabel;

	public tk2dUIItem rewardsSummaryButton;

	public TextMeshPro rewardsLabel;

	private DefBoss mBossDef;

	private DataBoss mBossData;

	/// <summary>
	/// Accumulates frame time so that Update refreshes the UI about once per second instead of
	/// every frame.
	/// </summary>
	private float mCurTimeS;

	/// <summary>
	/// Full boss duration, used as the divisor for the progress bar fraction.
	/// </summary>
	private float mTotalBossTimeS;

    /// <summary>
    /// Set when the fight ends while other UI is on top; cleared as soon as the claim dialog is
    /// scheduled, so it is shown once.
    /// </summary>
    private bool mKeepTryingToShowRewardsDialog;

    /// <summary>
    /// True from opening the ruby pack dialog until its callback, and counted by otherUiIsShowing.
    /// </summary>
    private bool mPurchasingInProgress;

	private BossManager mBossManager;

	protected override void Awake()
	{
		base.Awake();
		this.mBossManager = Singleton<ClickGame>.Instance.bossManager;
	}

	private void OnEnable()
	{
		// Every subscription here is removed in OnDisable, so the static events hold no handler of
		// a disabled popup.
		this.closeButton.OnClick += this.HandleCloseClicked;
		this.buyRubyPackButton.OnClick += this.HandleBuyRubyPackClicked;
		this.increaseRubyDropChanceWithAdButton.OnClick += this.HandleIncreaseRubyDropChanceWithAdClicked;
		BossManager.OnBossFinished += this.HandleBossFinished;
		BossManager.OnApplicationResumed += this.HandleApplicationResumed;
		PlayerDataManager.OnRubyPackPurchased += this.HandleRubyPackPurchased;
		PlayerDataManager.OnRubiesModified += this.HandleRubiesModified;
		this.rewardsSummaryButton.OnClick += this.HandleRewardsSummaryButtonClicked;
	}

	private void OnDisable()
	{
		this.closeButton.OnClick -= this.HandleCloseClicked;
		this.buyRubyPackButton.OnClick -= this.HandleBuyRubyPackClicked;
		this.increaseRubyDropChanceWithAdButton.OnClick -= this.HandleIncreaseRubyDropChanceWithAdClicked;
		BossManager.OnBossFinished -= this.HandleBossFinished;
		BossManager.OnApplicationResumed -= this.HandleApplicationResumed;
		PlayerDataManager.OnRubyPackPurchased -= this.HandleRubyPackPurchased;
		PlayerDataManager.OnRubiesModified -= this.HandleRubiesModified;
		this.rewardsSummaryButton.OnClick -= this.HandleRewardsSummaryButtonClicked;
	}

	private void HandleCloseClicked()
	{
		Singleton<PopupManager>.Instance.DismissPopup();
		if (PopupBosses.OnBossesPopupClosed != null)
		{
			PopupBosses.OnBossesPopupClosed();
		}
	}

    private void HandleBuyRubyPackClicked()
    {
        // Set before the dialog opens so that a boss ending during the purchase defers the claim
        // dialog.
        mPurchasingInProgress = true;
        DialogDataBuyRubyPack dialogData = new DialogDataBuyRubyPack(Singleton<IapManager>.Instance.rubyPackCashStoreItemDef, UiTransitionType.Grow, PurchaseFinishedCB);
        Singleton<ModalDialogManager>.Instance.ShowDialog<DialogBuyRubyPack>("Buy Ruby Pack Dialog", dialogData, true, 0.7f, 0f);
    }

	private void HandleIncreaseRubyDropChanceWithAdClicked()
	{
		if (AdMediationManagerBase.manager.isAdAvailable)
		{
			string heading = L.Get("BossIncreaseRubyDropChanceWithAdConfirmation");
			// The confirmation text fills [duration] with the ad cooldown, truncated to whole
			// seconds by the int cast.
			heading = heading.Replace("[duration]", Helpers.FormatTimeHoursMinutesAndSeconds((int)Constants.MIN_SECONDS_BETWEEN_BOSS_RUBY_DROP_INCREASE_AD_OFFERS, true));
            DialogDataYesNoWatchAd dialogData = new DialogDataYesNoWatchAd(L.Get("BossIncreaseRubyDropChanceWithAdHeading"), heading, RewardedAdReason.IncreaseRubyDropRate, WatchAdDialogClosedCB, UiTransitionType.Grow);
            Singleton<ModalDialogManager>.Instance.ShowDialog<DialogYesNoWatchAd>("Confirm increase ruby drop chance for watching ad", dialogData, true, 0.7f, 0f);
		}
		else
		{
            // Closing this message also resumes a deferred claim dialog.
            DialogDataMessageOneButton dialogData = new DialogDataMessageOneButton(L.Get("NoAdAvailableDesc"), UiTransitionType.Grow, this.ShowRewardsDialogAfterUiDismissedIfNeeded);
            Singleton<ModalDialogManager>.Instance.ShowDialog<DialogMessageOneButton>("Increase ruby drop chance no ad available", dialogData, true, 0.7f, 0f);
		}
	}

	private void WatchAdDialogClosedCB(bool adWatched)
	{
		if (adWatched)
		{
			// The effect and the offer timer reset only follow a watched ad; the button UI and the
			// deferred claim dialog are handled either way.
			this.mBossManager.ApplyRubyDropIncreaseFromAdEffect();
			this.mBossManager.ResetAdTimeOffer();
		}
		this.UpdateAdOfferButtonUi();
		this.ShowRewardsDialogAfterUiDismissedIfNeeded();
	}

	private void ShowRewardsDialogAfterUiDismissedIfNeeded()
	{
		if (this.mKeepTryingToShowRewardsDialog)
		{
			// The flag is cleared before scheduling, so Update or a second callback cannot queue
			// the dialog twice.
			this.mKeepTryingToShowRewardsDialog = false;
			this.CallActionDelayed(this.ShowRewardsDialog);
		}
	}

    private void PurchaseFinishedCB()
    {
        this.mPurchasingInProgress = false;
        // The deferred claim dialog resumes only when no pack has been bought; a completed
        // purchase makes HandleRubyPackPurchased dismiss the popup.
        if (!Singleton<PlayerDataManager>.Instance.rubyPackPurchased)
        {
            ShowRewardsDialogAfterUiDismissedIfNeeded();
        }
    }

	private void HandleBossFinished(bool playerWon)
	{
		// Refreshes first so the bar shows the ended state behind any dialog.
		this.RefreshBossTimeUi();
        if (this.otherUiIsShowing)
		{
			this.mKeepTryingToShowRewardsDialog = true;
		}
		else
		{
			this.ShowRewardsDialog();
		}
	}

	/// <summary>
	/// A modal dialog, callout or purchase on top of this popup; the claim dialog waits for it.
	/// </summary>
	private bool otherUiIsShowing
	{
		get
		{
			return Singleton<ModalDialogManager>.Instance.dialogIsShowing || Singleton<CalloutManager>.Instance.calloutIsShowing || this.mPurchasingInProgress;
		}
	}

	private void HandleApplicationResumed()
	{
		this.RefreshBossTimeUi();
		this.UpdateAdOfferButtonUi();
	}

	private void HandleRubyPackPurchased()
	{
		Singleton<PopupManager>.Instance.DismissPopup();
	}

	private void HandleRubiesModified(int totalRubies, int deltaRubies)
	{
		this.playerRubiesLabel.text = totalRubies.ToString();
	}

	private void HandleRewardsSummaryButtonClicked()
	{
		DialogDataBossRewardsSummary dialogData = new DialogDataBossRewardsSummary(UiTransitionType.None);
		Singleton<ModalDialogManager>.Instance.ShowDialog<DialogBossRewardsSummary>("boss rewards summary", dialogData, true, 0.7f, 0f);
	}

	private void ShowRewardsDialog()
	{
		// The result comes from BossManager when the dialog opens, not from the event argument.
		bool playerWon = this.mBossManager.playerWon;
		DialogDataClaimBossRewards dialogData = new DialogDataClaimBossRewards(this.mBossDef, playerWon, this.RewardsDialogClosedCB, UiTransitionType.None);
		Singleton<ModalDialogManager>.Instance.ShowDialog<DialogClaimBossRewards>("claim boss rewards", dialogData, true, 0.7f, 0f);
	}

	private void RewardsDialogClosedCB()
	{
		if (PopupBosses.OnBossRewardsDialogClosed != null)
		{
			PopupBosses.OnBossRewardsDialogClosed();
		}
		Singleton<PopupManager>.Instance.DismissPopup();
		if (PopupBosses.OnBossesPopupClosed != null)
		{
			PopupBosses.OnBossesPopupClosed();
		}
	}

	public override void SetData(IGuiData thePopupData)
	{
		base.SetData(thePopupData);
		// A null or different data type makes the `as` cast yield null, and the next line throws.
		PopupDataBosses popupDataBosses = thePopupData as PopupDataBosses;
		this.mBossDef = popupDataBosses.bossDef;
		this.mBossData = this.mBossDef.bossData;
		this.mTotalBossTimeS = this.mBossDef.DurationInSeconds();
		this.RefreshBossTimeUi();
		this.UpdateAdOfferButtonUi();
		// defId is zero-based: with defId 2 and 10 boss defs, [cur] becomes 3 and [max] 10.
		this.bossNumberLabel.text = L.Get("BossNumber").Replace("[cur]", (this.mBossDef.defId + 1).ToString()).Replace("[max]", Singleton<DefDataManager>.Instance.GetBossDefs().Count.ToString());
		this.playerRubiesLabel.text = Singleton<PlayerDataManager>.Instance.curRubies.ToString();
		this.bossRubiesLabel.text = this.mBossDef.bossFinalScore.ToString();
        bossVsSprite.SetSprite(mBossDef.vsPortraitSpriteName);
        playerNameLabel.text = L.Get("HeroName_0");
        bossNameLabel.text = mBossDef.name;
        // The first-win bonus sprite shows only while this boss has never been completed.
        rewardWinStatBonusSprite.gameObject.SetActive(mBossData.numTimesCompleted == 0);
		// After a pack purchase the buy button is hidden and the matching description label
		// replaces the other one.
		if (Singleton<PlayerDataManager>.Instance.rubyPackPurchased)
		{
			this.buyRubyPackButton.gameObject.SetActive(false);
			this.descLabelWhenButtonHidden.gameObject.SetActive(true);
			this.descLabelWhenButtonShowing.gameObject.SetActive(false);
		}
		else
		{
			this.buyRubyPackButton.gameObject.SetActive(true);
			this.descLabelWhenButtonHidden.gameObject.SetActive(false);
			this.descLabelWhenButtonShowing.gameObject.SetActive(true);
		}
		if (this.mBossManager.bossRewardsReadyToClaim)
		{
			// Rewards that became ready before the popup opened are offered after a zero delay,
			// once setup has finished.
			this.CallActionDelayed(this.ShowRewardsDialog, 0f);
		}
        // Checks boss 0, not the current boss: the summary button appears only after the first
        // boss has been completed once.
        if (Singleton<PlayerDataManager>.Instance.GetBossData(0).numTimesCompleted == 0)
        {
            rewardsLabel.gameObject.SetActive(true);
            rewardsSummaryButton.gameObject.SetActive(false);
        }
        else
        {
            rewardsLabel.gameObject.SetActive(false);
            rewardsSummaryButton.gameObject.SetActive(true);
        }
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape closes only when no dialog or callout is up; mPurchasingInProgress is not
			// checked here.
			if (!Singleton<ModalDialogManager>.Instance.dialogIsShowing && !Singleton<CalloutManager>.Instance.calloutIsShowing)
			{
				this.HandleCloseClicked();
			}
		}
		// A deferred claim dialog also waits out UI that has no close callback here, such as the
		// rewards summary dialog or a callout.
		if (this.mKeepTryingToShowRewardsDialog && !this.otherUiIsShowing)
		{
			this.ShowRewardsDialogAfterUiDismissedIfNeeded();
		}
		this.mCurTimeS += Time.deltaTime;
		if (this.mCurTimeS >= 1f)
		{
			// Subtracting keeps the overshoot, for example 1.03 becomes 0.03, so ticks stay close
			// to one second apart.
			this.mCurTimeS -= 1f;
			this.RefreshBossTimeUi();
			// When the offer countdown reaches zero, the full update also enables the button;
			// otherwise only the countdown text changes.
			if (this.mBossManager.timeUntilShowRubyDropChanceIncreaseAdOfferS <= 0f)
			{
				this.UpdateAdOfferButtonUi();
			}
			else
			{
				this.UpdateAdOfferButtonLabel();
			}
		}
		this.debugInfoLabel.gameObject.SetActive(false);
	}

	public void RefreshBossTimeUi()
	{
		float timeRemainingS = 0f;
		// Negative time or a finished boss shows zero rather than a stale value.
		if (this.mBossData.timeRemainingS > 0f && !this.mBossData.isBossTimeOver)
		{
			timeRemainingS = this.mBossData.timeRemainingS;
		}
		this.timeRemainingLabel.text = Helpers.FormatTimeDaysHoursMinutesAndSeconds(Mathf.RoundToInt(timeRemainingS));
		// For example, 1800 of 3600 seconds left gives 0.5.
		this.timeRemainingProgressBarSimple.SetAmount(timeRemainingS / this.mTotalBossTimeS);
	}

	private void UpdateAdOfferButtonUi()
	{
		this.UpdateAdOfferButtonLabel();
		// The button is disabled whenever BossManager does not offer the ad.
		this.increaseRubyDropChanceWithAdsButtonUpDownDisabledButton.disabled = !this.mBossManager.showIncreaseRubyDropChanceAdOffer;
	}

	private void UpdateAdOfferButtonLabel()
	{
		if (this.mBossManager.showIncreaseRubyDropChanceAdOffer)
		{
			this.increaseRubyDropChanceWithAdButtonLabel.text = L.Get("ButtonIncreaseRubyDropChanceWatchAd");
		}
		else
		{
			// The countdown is cast to int, so it drops fractional seconds.
			this.increaseRubyDropChanceWithAdButtonLabel.text = L.Get("ButtonIncreaseRubyDropChanceTimeRemaining").Replace("[time]", Helpers.FormatTimeHoursMinutesAndSeconds((int)this.mBossManager.timeUntilShowRubyDropChanceIncreaseAdOfferS, false));
		}
	}

    /// <summary>
    /// Adds nothing beyond the base cleanup.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
