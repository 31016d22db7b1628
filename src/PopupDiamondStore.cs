using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Free diamonds for visiting the game's pages: one FreeDiamondsListItem per page, stacked
/// downwards from listParent.
/// </summary>
public class PopupDiamondStore : PopupBase
{
	public tk2dUIItem closeButton;
	public GameObject listParent;
	public float itemGapVertical = 5f;
	
	
	private List<FreeDiamondsListItem> mListItems = new List<FreeDiamondsListItem>();
	
	
	private void OnEnable()
	{
		closeButton.OnClick += HandleCloseClicked;
	}
	
	
	private void OnDisable()
	{
		closeButton.OnClick -= HandleCloseClicked;
	}
	
	
	private void HandleCloseClicked()
	{
		Singleton<PopupManager>.Instance.DismissPopup();
	}
	
	
	public override void SetData( IGuiData thePopupData )
	{
		base.SetData(thePopupData);
		
		// A page whose claim flag is set has paid already and is not offered again.
		AddListItem(FreeDiamondsListItemType.TWITTER, FlagType.FOLLOWED_ON_TWITTER);
		AddListItem(FreeDiamondsListItemType.FACEBOOK, FlagType.LIKED_ON_FACEBOOK);
		AddListItem(FreeDiamondsListItemType.MORE_GAMES, FlagType.MORE_GAMES_CLICKED);
		
		// Rows are centred on their position, so each goes half its height below the previous one.
		float y = 0f;
		for( int i = 0; i < mListItems.Count; i++ )
		{
			float height = mListItems[i].GetHeight();
			mListItems[i].transform.SetLocalPositionY(y - height / 2f);
			y -= height + itemGapVertical;
		}
	}
	
	
	private void AddListItem( FreeDiamondsListItemType listItemType, FlagType claimedFlag )
	{
		if( Singleton<PlayerDataManager>.Instance.FlagIsSet(claimedFlag) )
		{
			return;
		}
		
		FreeDiamondsListItem listItem = Helpers.CreateInstance<FreeDiamondsListItem>("FreeDiamondsListItem", listParent.transform);
		listItem.Initialize(listItemType);
		mListItems.Add(listItem);
	}
	
	
	private void Update()
	{
		if( UnityEngine.Input.GetKeyDown(KeyCode.Escape) && !Singleton<ModalDialogManager>.Instance.dialogIsShowing && !Singleton<CalloutManager>.Instance.calloutIsShowing )
		{
			HandleCloseClicked();
		}
	}
	
	
	public List<FreeDiamondsListItem> listItems
	{
		get { return mListItems; }
	}
}
