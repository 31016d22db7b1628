/// <summary>
/// Marker for the data handed to a popup or dialog when it opens. Each popup casts it to its own type.
/// </summary>
public interface IGuiData
{
}
