using UnityEngine;

/// <summary>
/// Marks the ground area above the first block layer; IsoTileHandler sinks and shakes it with the
/// floor while digging slowly.
/// </summary>
public class DirtTopArea : MonoBehaviour
{
}
