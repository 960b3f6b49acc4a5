using System;
using UnityEngine;

public static class MyMathf2D
{
    /// <summary>
    /// The unit vector at a bearing measured clockwise from straight up: 0 up, 90 right, 180 down.
    /// </summary>
    public static Vector2 GetDirection(float degrees)
    {
        double radians = degrees * Math.PI / 180;
        return new Vector2((float)Math.Sin(radians), (float)Math.Cos(radians));
    }

    /// <summary>
    /// Rotates counter-clockwise.
    /// </summary>
    public static Vector2 Rotate(this Vector2 vector, float degrees)
    {
        double radians = degrees * Math.PI / 180;
        float cos = (float)Math.Cos(radians);
        float sin = (float)Math.Sin(radians);
        return new Vector2(vector.x * cos - vector.y * sin, vector.x * sin + vector.y * cos);
    }

    public static Vector3 ApplyScale(this Vector3 vector, Vector3 scale)
    {
        return Vector3.Scale(vector, scale);
    }
}
