using UnityEngine;

/// <summary>
/// Owner of local (push) notifications. None are scheduled on this platform; it only has to exist
/// among the persistent managers.
/// </summary>
public class NotificationManager : Singleton<NotificationManager>
{
    private void Awake()
    {
        Session.Log("NotificationManager: local notifications are not available on this platform");
    }
}
