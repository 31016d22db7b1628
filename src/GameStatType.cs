/// <summary>
/// Game stat IDs. Plain ints so achievement defs and saves can key stats by number.
/// </summary>
public class GameStatType
{
	public const int TAPS = 0;
	public const int CUR_GAME_TAPS = 1;
	public const int TOTAL_GROUND_LAYERS_DESTROYED = 2;
	public const int CUR_GAME_NORMAL_GROUND_LAYERS_DESTROYED = 3;
	public const int CUR_GAME_OBSIDIAN_LAYERS_DESTROYED = 4;
	public const int DIGGER_LEVELS_PURCHASED = 5;
	public const int PROSPECTOR_LEVELS_PURCHASED = 6;
	public const int EARTHWORMS_CLICKED = 7;
	public const int ADS_WATCHED = 8;
	public const int DIAMONDS_EARNED = 9;
	public const int DIAMONDS_SPENT = 10;
	public const int FOSSILS_SPENT = 11;
	public const int NUM_TIMES_PRESTIGED = 12;
	public const int PLAY_TIME = 13;
	public const int ACHIEVEMENT_POINTS = 14;
}
