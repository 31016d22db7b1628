/*
 * Extension methods that read or change one coordinate of a Transform's world or local position,
 * writing back a whole new Vector3 that keeps the other coordinates.
 */
using UnityEngine;

/// <summary>
/// Sets or reads one coordinate of a transform's position, keeping the others.
/// </summary>
public static class TransformExtensions
{
    public static void SetLocalPositionY(this Transform t, float y)
    {
        // Transform.localPosition returns a Vector3 copy, so one component can't be assigned in
        // place; the vector is read, rebuilt with the new y and written back.
        Vector3 pos = t.localPosition;
        t.localPosition = new Vector3(pos.x, y, pos.z);
    }

    public static void SetLocalPositionXY(this Transform t, float x, float y)
    {
        t.localPosition = new Vector3(x, y, t.localPosition.z);
    }

    public static void SetPositionY(this Transform t, float y)
    {
        Vector3 pos = t.position;
        t.position = new Vector3(pos.x, y, pos.z);
    }

    public static void SetPositionXY(this Transform t, float x, float y)
    {
        t.position = new Vector3(x, y, t.position.z);
    }

    public static void SetPositionZ(this Transform t, float z)
    {
        Vector3 pos = t.position;
        t.position = new Vector3(pos.x, pos.y, z);
    }

    /// <summary>
    /// Shifts only the world y by dy, e.g. y 2 with dy -0.5 gives 1.5, while x and z stay as they
    /// were.
    /// </summary>
    public static void TranslatePositionY(this Transform t, float dy)
    {
        Vector3 pos = t.position;
        t.position = new Vector3(pos.x, pos.y + dy, pos.z);
    }

    public static float GetPositionX(this Transform t)
    {
        return t.position.x;
    }

    public static float GetPositionY(this Transform t)
    {
        return t.position.y;
    }

    public static float GetLocalPositionY(this Transform t)
    {
        return t.localPosition.y;
    }
}
