/*
 * Marks a point on a scrolling path: on Start it may shift itself by up to RandomAmount on each
 * axis, and it deactivates all of its child objects.
 */
using UnityEngine;

public class PathPoint : MonoBehaviour 
{
    public bool RandomizeSlightly;

    public float RandomAmount = 1.0f;

    #region Monobehaviour

	// Use this for initialization
	public void Start () 
    {
        if (RandomizeSlightly)
        {
            Vector2 pos = transform.position;
            pos.x += Random.Range(-RandomAmount, RandomAmount);
            pos.y += Random.Range(-RandomAmount, RandomAmount);

            transform.position = pos;
        }

        foreach (Transform t in this.transform)
        {
            t.gameObject.SetActive(false);
        }
	}
	
    #endregion Monobehaviour
}
