/// <summary>
/// The external pages a FreeDiamondsListItem can send the player to.
/// </summary>
public enum FreeDiamondsListItemType
{
	TWITTER,
	FACEBOOK,
	MORE_GAMES
}
