/// <summary>
/// Heading and message shown by PopupMessageOneButton.
/// </summary>
public class PopupDataMessageOneButton : IGuiData
{
	public string headingText;
	public string message;
}
