/// <summary>
/// Tutorials that are shown once; the viewed ones are kept in the game save.
/// </summary>
public enum TutorialType
{
	CLICK_DIGGER_FOR_DETAILS = 0,
	BUY_MULTIPLE_LEVELS_BUTTON = 1,
	UNLOCK_SKILLS = 2
}
