using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps one details-popup character per digger and lends it out, so opening the same digger's
/// details again reuses it.
/// </summary>
public class DiggerDetailsSpineManager : Singleton<DiggerDetailsSpineManager>
{
    private Dictionary<int, DiggerForDetailsPopup> mDiggers = new Dictionary<int, DiggerForDetailsPopup>();

    /// <summary>
    /// The borrower reparents it; a character destroyed along with its borrower is made again.
    /// </summary>
    public DiggerForDetailsPopup GetDigger(int diggerDefId)
    {
        DiggerForDetailsPopup digger;
        if (!mDiggers.TryGetValue(diggerDefId, out digger) || digger == null)
        {
            digger = Helpers.CreateInstance<DiggerForDetailsPopup>("DiggerForDetailsPopup", transform);
            digger.transform.name = "DiggerForDetailsPopup" + diggerDefId;
            mDiggers[diggerDefId] = digger;
        }
        digger.gameObject.SetActive(true);
        return digger;
    }

    /// <summary>
    /// Takes the character back under the manager and hides it until it is lent again.
    /// </summary>
    public void ReturnDigger(int diggerDefId)
    {
        DiggerForDetailsPopup digger;
        if (mDiggers.TryGetValue(diggerDefId, out digger) && digger != null)
        {
            digger.transform.SetParent(transform);
            digger.gameObject.SetActive(false);
        }
    }
}
