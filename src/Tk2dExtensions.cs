/// <summary>
/// Sprite sizes in world units.
/// </summary>
public static class Tk2dExtensions
{
    public static float GetSpriteWidth(this tk2dBaseSprite sprite)
    {
        return sprite.spriteSize.x;
    }

    public static float GetSpriteHeight(this tk2dBaseSprite sprite)
    {
        return sprite.spriteSize.y;
    }

    /// <summary>
    /// Reads the sliced sprite's dimensions field directly, not the spriteSize property that the
    /// two methods above use.
    /// </summary>
    public static float GetHeight(this tk2dSlicedSprite sprite)
    {
        return sprite.dimensions.y;
    }
}
