/// <summary>
/// The sprite collections that can be loaded at once: one for the active planet, one for the UI.
/// </summary>
public enum SpriteCollectionType
{
    Planet,
    Ui
}
