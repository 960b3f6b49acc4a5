/*
 * Records an object's local position and rotation on Start so that ResetPositionAndRotation can
 * restore them and reactivate the object, as TerrainRandomizer.ResetToDefault does.
 */
using UnityEngine;

public class TerrainObject : MonoBehaviour 
{
    protected Vector3 _startingPosition;
    protected Quaternion _startingRotation;

    #region Monobehaviour

	// Use this for initialization
	public void Start () 
    {
        _startingPosition = transform.localPosition;
        _startingRotation = transform.localRotation;
	}
	
    #endregion Monobehaviour

    public void ResetPositionAndRotation()
    {
        transform.localPosition = _startingPosition;
        transform.localRotation = _startingRotation;
        gameObject.SetActive(true);
    }

}
