/// <summary>
/// Shows error messages to the player in a one-button popup.
/// </summary>
public class ErrorHandler : Singleton<ErrorHandler>
{
    /// <summary>
    /// logAsError also writes the message to the error log, otherwise it goes to the normal log.
    /// </summary>
    public static void ShowErrorMessageBox(string message, bool logAsError)
    {
        if (logAsError)
        {
            Debug.LogError("ErrorHandler: {0}", message);
        }
        else
        {
            Session.Log("ErrorHandler: {0}", message);
        }
        // A failing save reports every write; the message already on top is not shown again.
        PopupMessageOneButton topPopup = Singleton<PopupManager>.Instance.topPopup as PopupMessageOneButton;
        if (topPopup != null && topPopup.messageLabel.text == message)
        {
            return;
        }
        PopupDataMessageOneButton popupData = new PopupDataMessageOneButton();
        popupData.headingText = L.Get("ErrorHeading");
        popupData.message = message;
        Singleton<PopupManager>.Instance.ShowPopupOnStack<PopupMessageOneButton>(popupData, true, 0.8f);
    }
}
