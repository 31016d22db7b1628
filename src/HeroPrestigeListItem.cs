/*
 * Shows the prestige row and switches it between locked and unlocked as pending prestige fossils
 * change or a planet is completed. Initialize caches PlayerDataManager, sets the fixed name and
 * description and draws the first state. The fossil and planet-completed events each call
 * RefreshUi again. The button always opens the prestige details popup; whether it can be used is
 * shown only through the disabled flag.
 */
using UnityEngine;

public class HeroPrestigeListItem : BaseListItem
{
	/// <summary>
	/// Used with &gt;=, so any pending fossil count of 1 or more unlocks the row. The locked label
	/// shows Math.Round(0.9), which is 1.
	/// </summary>
	private const double MIN_PENDING_FOSSILS_FOR_PRESTIGE = 0.9;
	
	
	public tk2dSlicedSprite bgSprite;
	public tk2dSprite iconSprite;
	public tk2dBaseSprite darkOverlaySprite;
	public tk2dUIItem prestigeButtonUiItem;
	public UpDownDisabledButton prestigeUpDownDisabledButton;
	public TMPro.TextMeshPro nameLabel;
	public TMPro.TextMeshPro descLabel;
	public TMPro.TextMeshPro prestigeButtonLabelLocked;
	public TMPro.TextMeshPro prestigeButtonLabelUnlocked;
	
	
	/// <summary>
	/// False until the first RefreshUi finishes, so the first call always draws a state instead of
	/// taking an early return.
	/// </summary>
	private bool mHasBeenInitialized;
	private bool mLocked;
	private PlayerDataManager mPlayerDataManager;
	
	
	private void OnEnable()
	{
		prestigeButtonUiItem.OnClick += HandlePrestigeButtonClicked;
		
		PlayerDataManager.OnFossilsModified += HandleFossilsModified;
		ClickGame.OnPlanetCompleted += HandlePlanetCompleted;
	}
	
	
	private void OnDisable()
	{
		prestigeButtonUiItem.OnClick -= HandlePrestigeButtonClicked;
		
		PlayerDataManager.OnFossilsModified -= HandleFossilsModified;
		ClickGame.OnPlanetCompleted -= HandlePlanetCompleted;
	}
	
	
	public void Initialize()
	{
		// RefreshUi reads activePlanetData through this cached manager, so Initialize must run
		// before the first refresh.
		mPlayerDataManager = Singleton<PlayerDataManager>.Instance;
		
		nameLabel.text = L.Get("PrestigeName");
		descLabel.text = L.Get("PrestigeDesc");
		RefreshUi();
	}
	
	
	private void HandlePrestigeButtonClicked()
	{
		PopupDataPrestigeDetails popupData = new PopupDataPrestigeDetails( UiTransitionType.None );
		Singleton<PopupManager>.Instance.ShowPopupOnStack<PopupPrestigeDetails>(popupData, true, 0.8f);
	}
	
	
	private void HandleFossilsModified()
	{
		RefreshUi();
	}
	
	
	private void HandlePlanetCompleted( DefPlanet planetDef )
	{
		RefreshUi();
	}
	
	
	public override float GetWidth()
	{
		return bgSprite.dimensions.x * transform.localScale.x;
	}
	
	
	public override float GetHeight()
	{
		return bgSprite.dimensions.y * transform.localScale.y;
	}
	
	
	public override void RefreshUi()
	{
        // The early returns skip redrawing when the state would not change. A locked row stays as
        // it is while fossils are below the threshold and the planet is not complete. An unlocked
        // row stays as it is while fossils meet the threshold.
        if (mHasBeenInitialized)
        {
            // if we need to be locked and we aren't enough for prestige
            if (mLocked && Singleton<PlayerDataManager>.Instance.curPendingPrestigeFossils < MIN_PENDING_FOSSILS_FOR_PRESTIGE
                && !mPlayerDataManager.activePlanetData.currentlyComplete) {
                return;
            }

            // if we aren't locked and we are locked shouldn't be
            if (!mLocked && Singleton<PlayerDataManager>.Instance.curPendingPrestigeFossils >= MIN_PENDING_FOSSILS_FOR_PRESTIGE)
            {
                return;
            }
        }

        // Either enough pending fossils or a completed active planet unlocks the row. For example,
        // 0 fossils on a completed planet still unlocks it.
        if (Singleton<PlayerDataManager>.Instance.curPendingPrestigeFossils >= MIN_PENDING_FOSSILS_FOR_PRESTIGE
            || mPlayerDataManager.activePlanetData.currentlyComplete)
        {
			// Logged only on a locked-to-unlocked change after the first draw, so a row that
			// starts unlocked logs nothing.
			if( mHasBeenInitialized && mLocked && Constants.LOG_ANALYTICS )
			{
				Singleton<AnalyticsManager>.Instance.LogPrestigeUnlocked();
			}
			mLocked = false;
			darkOverlaySprite.gameObject.SetActive(false);
			prestigeButtonLabelLocked.gameObject.SetActive(false);
			prestigeButtonLabelUnlocked.gameObject.SetActive(true);
			
			prestigeButtonLabelUnlocked.text = L.Get("ButtonPrestige");
			prestigeUpDownDisabledButton.disabled = false;
		}
		else
		{
			mLocked = true;
			darkOverlaySprite.gameObject.SetActive(true);
			prestigeButtonLabelLocked.gameObject.SetActive(true);
			prestigeButtonLabelUnlocked.gameObject.SetActive(false);
			
			prestigeButtonLabelLocked.text = L.Get("ButtonPrestigeLocked").Replace("[num]", System.Math.Round(MIN_PENDING_FOSSILS_FOR_PRESTIGE).ToString());
			prestigeUpDownDisabledButton.disabled = true;
		}
		
		// Set last, so the first draw is never treated as a change of state.
		mHasBeenInitialized = true;
	}
}
