/// <summary>
/// Opens PopupPlanetProgress for a planet.
/// </summary>
public class PopupDataPlanetProgress : IGuiData
{
	public DefPlanet planetDef;
}
