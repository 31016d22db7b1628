using UnityEngine;

/// <summary>
/// The idle digger shown in PopupDiggerDetails; offsetX/offsetY place it relative to the popup's
/// spine position marker.
/// </summary>
public class DiggerForDetailsPopup : SpineCharacterBase
{
    public float offsetX;
    public float offsetY;

    protected override void Awake()
    {
        base.Awake();
        AddAnimation(DiggerAnimationType.Idle, true);
    }

    private void OnEnable()
    {
        PlayAnimation(DiggerAnimationType.Idle, true);
    }
}
