/// <summary>
/// Shows each tutorial hint at most once per save: the first request marks it viewed and shows
/// its text as a callout, later ones do nothing.
/// </summary>
public class TutorialManager : Singleton<TutorialManager>
{
	/// <summary>
	/// <summary>
	/// x and y are the world position the hint points at (0, 0 when it points at nothing in particular).
	/// </summary>
	public void ShowTutorialOnlyTryOnce( TutorialType tutorialType, float x = 0f, float y = 0f )
	{
		PlayerDataManager playerDataManager = Singleton<PlayerDataManager>.Instance;
		if( playerDataManager.TutorialHasBeenViewed(tutorialType) )
		{
			return;
		}
		
		playerDataManager.SetTutorialViewed(tutorialType);
		Session.Log("Tutorial {0} at ({1}, {2}): {3}", tutorialType, x, y, L.Get(GetTextKey(tutorialType)));
		Singleton<CalloutManager>.Instance.ShowCallout(L.Get(GetTextKey(tutorialType)), x, y);
	}
	
	
	private string GetTextKey( TutorialType tutorialType )
	{
		switch( tutorialType )
		{
			case TutorialType.CLICK_DIGGER_FOR_DETAILS:
				return "TutorialClickDiggerForDetails";
			case TutorialType.BUY_MULTIPLE_LEVELS_BUTTON:
				return "TutorialBuyMultipleLevels";
			default:
				return "TutorialUnlockSkills";
		}
	}
}
