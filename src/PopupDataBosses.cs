/// <summary>
/// Opens PopupBosses for the boss currently being fought.
/// </summary>
public class PopupDataBosses : IGuiData
{
	public DefBoss bossDef;
}
