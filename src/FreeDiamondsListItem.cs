/*
 * Shows a row offering NUM_FREE_DIAMONDS diamonds for following a Twitter, Facebook or more-games
 * link, and grants them when the app resumes after the link was opened. Initialize chooses the
 * description and icon for the given type. A click sets mButtonClicked and opens the matching URL.
 * On the next OnApplicationResumed event after a click, the resume handler plays a sound, creates
 * the diamond drops, sets the flag for that type and dismisses the popup.
 */
using UnityEngine;

public class FreeDiamondsListItem : BaseListItem
{
	public const int NUM_FREE_DIAMONDS = 10;
	
	
	public tk2dSlicedSprite bgSprite;
	public tk2dUIItem actionButtonUiItem;
	public TMPro.TextMeshPro descLabel;
	public tk2dSprite iconSprite;
	
	
	/// <summary>
	/// Set by the click and never cleared in this class. It ties a later resume to an earlier
	/// click.
	/// </summary>
	private bool mButtonClicked;
	private FreeDiamondsListItemType mFreeDiamondsListItemType;
	
	
	private void OnEnable()
	{
		actionButtonUiItem.OnClick += HandleActionButtonClicked;
		// The resume subscription exists only while the row is enabled, so the reward is granted
		// only if the row is still enabled when the app comes back.
		PlayerDataManager.OnApplicationResumed += HandleApplicationResumed;
	}
	
	
	private void OnDisable()
	{
		actionButtonUiItem.OnClick -= HandleActionButtonClicked;
		PlayerDataManager.OnApplicationResumed -= HandleApplicationResumed;
	}
	
	
	/// <summary>
	/// A resume with no earlier click does nothing. The flag chosen matches the type stored by
	/// Initialize.
	/// </summary>
	private void HandleApplicationResumed( float elapsedTimeS, System.DateTime curDateTime )
	{
		if( mButtonClicked )
		{
			SoundEffect.Play("diamond_reward");
			ClickGame.Instance.CreateItemDrops(ItemDropType.DIAMOND, NUM_FREE_DIAMONDS);
			
			switch( mFreeDiamondsListItemType )
			{
				case FreeDiamondsListItemType.TWITTER:
					Singleton<PlayerDataManager>.Instance.SetFlag(FlagType.FOLLOWED_ON_TWITTER);
					break;
				case FreeDiamondsListItemType.FACEBOOK:
					Singleton<PlayerDataManager>.Instance.SetFlag(FlagType.LIKED_ON_FACEBOOK);
					break;
				case FreeDiamondsListItemType.MORE_GAMES:
					Singleton<PlayerDataManager>.Instance.SetFlag(FlagType.MORE_GAMES_CLICKED);
					break;
			}
			
			Singleton<PopupManager>.Instance.DismissPopup();
		}
	}
	
	
	/// <summary>
	/// Each branch puts NUM_FREE_DIAMONDS into the localized text, so the shown amount matches what
	/// the resume handler grants.
	/// </summary>
	public void Initialize( FreeDiamondsListItemType freeDiamondsListItemType )
	{
		mFreeDiamondsListItemType = freeDiamondsListItemType;
		switch( freeDiamondsListItemType )
		{
			case FreeDiamondsListItemType.TWITTER:
				descLabel.text = L.Get("FreeDiamondsTwitterDesc").Replace("[num]", NUM_FREE_DIAMONDS.ToString());
				iconSprite.SetSprite("diamond_store_twitter_icon");
				break;
			case FreeDiamondsListItemType.FACEBOOK:
				descLabel.text = L.Get("FreeDiamondsFacebookDesc").Replace("[num]", NUM_FREE_DIAMONDS.ToString());
				iconSprite.SetSprite("diamond_store_facebook_icon");
				break;
			case FreeDiamondsListItemType.MORE_GAMES:
				descLabel.text = L.Get("FreeDiamondsMoreGamesDesc").Replace("[num]", NUM_FREE_DIAMONDS.ToString());
				iconSprite.SetSprite("diamond_store_more_games_icon");
				break;
		}
		RefreshUi();
	}
	
	
	private void HandleActionButtonClicked()
	{
		mButtonClicked = true;
		switch( mFreeDiamondsListItemType )
		{
			case FreeDiamondsListItemType.TWITTER:
				Constants.OpenUrlTwitter();
				break;
			case FreeDiamondsListItemType.FACEBOOK:
				Constants.OpenUrlFacebook();
				break;
			case FreeDiamondsListItemType.MORE_GAMES:
				Constants.OpenUrlMoreGames();
				break;
		}
	}
	
	
	public override float GetWidth()
	{
		return bgSprite.dimensions.x * transform.localScale.x;
	}
	
	
	public override float GetHeight()
	{
		return bgSprite.dimensions.y * transform.localScale.y;
	}
	
	
	/// <summary>
	/// Nothing to redraw here, because all row content is set once in Initialize.
	/// </summary>
	public override void RefreshUi()
	{
		
	}
}
