using UnityEngine;

public class MyCamera : MonoBehaviour
{
    /// <summary>
    /// The camera's view in world units.
    /// </summary>
    public Vector2 GetSize()
    {
        Camera camera = GetComponent<Camera>();
        float height = 2 * camera.orthographicSize;
        return new Vector2(height * camera.aspect, height);
    }
}
