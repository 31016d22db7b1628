/*
 * Shows how far the current dig has gone through a planet: a clipped tunnel overlay and a sliding
 * indicator follow curLayerId as a fraction of the timeline's diggable layers, and a label gives
 * the depth in meters. SetData caches the indicator positions and travel range and loads the
 * planet sprites before the first RefreshUi. Once the player has prestiged, a best-progress label
 * also tracks the planet's furthest percent, placed at whichever point is deeper. Update polls the
 * layer id once a second and redraws only when it has changed.
 */
using System;
using UnityEngine;

public class PopupPlanetProgress : PopupBase
{
	public tk2dUIItem closeButton;
	public tk2dSprite planetSprite;
	public tk2dClippedSprite tunnelOverlaySprite;
	public GameObject progressIndicator;
	public TMPro.TextMeshPro headingLabel;
	public TMPro.TextMeshPro progressIndicatorLabel;
	public TMPro.TextMeshPro playerBestLabel;

	private DefPlanet mPlanetDef;
	private float mTunnelOverlaySpriteHeight;
	private float mProgressIndicatorMaxY;
	private float mProgressIndicatorMinY;
	private float mPlayerBestIndicatorMaxY;
	private float mPlayerBestIndicatorMinY;
	private float mCurTimeS;
	private int mPrevLayerId;
	private bool mShowPlayerBest;
	private ClickGame mClickGame;

	void OnEnable()
	{
		closeButton.OnClick += HandleCloseClicked;
	}
	void OnDisable()
	{
		closeButton.OnClick -= HandleCloseClicked;
	}

	void HandleCloseClicked()
	{
		Singleton<PopupManager>.Instance.DismissPopup();
	}

	public override void SetData(IGuiData thePopupData)
	{
		mClickGame = Singleton<ClickGame>.Instance;

		base.SetData(thePopupData);

		var thePopupSpecificData = thePopupData as PopupDataPlanetProgress;

		mPlanetDef = thePopupSpecificData.planetDef;
		mTunnelOverlaySpriteHeight = tunnelOverlaySprite.GetSpriteHeight();
		mProgressIndicatorMaxY = progressIndicator.transform.GetLocalPositionY();
		// The range runs down from the position set in the scene by the overlay height less 5,
		// e.g. height 200 puts the minimum 195 below the maximum.
		mProgressIndicatorMinY = mProgressIndicatorMaxY - mTunnelOverlaySpriteHeight + 5f;
		mPlayerBestIndicatorMaxY = playerBestLabel.transform.GetLocalPositionY();
		mPlayerBestIndicatorMinY = mPlayerBestIndicatorMaxY - mTunnelOverlaySpriteHeight + 5f;
		// Stored so Update can tell when the layer has changed since the last redraw.
		mPrevLayerId = mClickGame.curLayerId;

		var planetSpriteCollection = Singleton<SpriteCollectionManager>.Instance.GetSpriteCollection(SpriteCollectionType.Planet);
		planetSprite.SetSprite(planetSpriteCollection, planetSpriteCollection.GetSpriteIdByName("full_planet_with_tunnel"));
		tunnelOverlaySprite.SetSprite(planetSpriteCollection, planetSpriteCollection.GetSpriteIdByName("planet_tunnel_overlay"));

		headingLabel.text = L.Get("PlanetProgressHeading").Replace("[planet]", mPlanetDef.planetName);

		// The stat is a double, so a value above 0.9 means at least one prestige.
		mShowPlayerBest = Singleton<PlayerDataManager>.Instance.ReadStat(GameStatType.NUM_TIMES_PRESTIGED) > 0.9;
		if (mShowPlayerBest)
		{
			playerBestLabel.gameObject.SetActive(true);
			playerBestLabel.text = L.Get("PlanetProgressPlayerBest");
		}
		else
		{
			playerBestLabel.gameObject.SetActive(false);
		}

		RefreshUi();
	}

	void RefreshUi()
	{
		// E.g. layer 30 of 120 gives 0.25; the float casts avoid integer division, which would
		// give 0 here.
		var curProgress = (float)mClickGame.curLayerId/(float)mClickGame.planetTimeline.numDiggableLayers;

		// The clip corner's y is 1 - progress, e.g. 0.75 at 0.25 progress, so the clipped area
		// follows progress.
		tunnelOverlaySprite.clipTopRight = new Vector2(1f, 1f - curProgress);
		progressIndicator.transform.SetLocalPositionY(Mathf.Lerp(mProgressIndicatorMaxY, mProgressIndicatorMinY, curProgress));

		UpdateDepthLabel();

		if (mShowPlayerBest)
		{
			var playerBestProgress = mPlanetDef.planetData.furthestPercentComplete/100f;

			// Using the larger fraction keeps the best label at or below the current marker, since
			// higher progress lerps toward the lower minimum y.
			if (playerBestProgress > curProgress)
			{
				playerBestLabel.transform.SetLocalPositionY(Mathf.Lerp(mPlayerBestIndicatorMaxY, mPlayerBestIndicatorMinY, playerBestProgress));
			}
			else
			{
				playerBestLabel.transform.SetLocalPositionY(Mathf.Lerp(mPlayerBestIndicatorMaxY, mPlayerBestIndicatorMinY, curProgress));
			}
		}
	}
	void UpdateDepthLabel()
	{
		var dugId = mClickGame.curLayerId;
		// Depth is layer count times meters per row, e.g. 30 rows at 2 meters gives 60 before
		// formatting.
		var dugMeters = dugId*Singleton<ClickGame>.Instance.planetTimeline.metersPerBlockRow;
		progressIndicatorLabel.text = L.Get("PlanetProgressDescription").Replace("[depth]", Helpers.GetFormattedDepth(dugMeters));
	}

	private void Update()
	{
		if (UnityEngine.Input.GetKeyDown(KeyCode.Escape) && !Singleton<ModalDialogManager>.Instance.dialogIsShowing && !Singleton<CalloutManager>.Instance.calloutIsShowing)
		{
			HandleCloseClicked();
		}

		// Subtracting one second instead of zeroing keeps the leftover time, so checks stay about
		// one second apart.
		mCurTimeS += Time.deltaTime;
		if (mCurTimeS >= 1f)
		{
			mCurTimeS--;
			if (mPrevLayerId != mClickGame.curLayerId)
			{
				RefreshUi();
				mPrevLayerId = mClickGame.curLayerId;
			}
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
}
