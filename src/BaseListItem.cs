using UnityEngine;

/// <summary>
/// Base of every row in the game's lists. Lists stack rows by their size and refresh them through RefreshUi.
/// </summary>
public abstract class BaseListItem : MonoBehaviour
{
	public abstract float GetWidth();
	public abstract float GetHeight();
	public abstract void RefreshUi();
}
