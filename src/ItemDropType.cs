/// <summary>
/// The kinds of reward ClickGame.CreateItemDrops can hand out.
/// </summary>
public enum ItemDropType
{
    DIAMOND,
    COIN,
    RUBY
}
