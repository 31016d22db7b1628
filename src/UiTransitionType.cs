/// <summary>
/// How a popup or dialog appears: at once, or growing from small to full size.
/// </summary>
public enum UiTransitionType
{
    None,
    Grow
}
