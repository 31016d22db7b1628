/// <summary>
/// Player stats that achievements and bosses raise. The values index GameDefs.playerStatBaseValues.
/// </summary>
public enum PlayerStatType
{
	DamageMultiplierAchievements = 0,
	MoneyMultiplierAchievements = 1,
	EarthwormDiamondDropNumDiamonds = 2,
	EarthwormRubyDropPercentChance = 3,
	RubyDropNumDiamonds = 4
}
