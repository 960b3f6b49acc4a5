/*
 * After other scripts have moved the target, keeps the camera's x at a fixed offset from it,
 * leaving y and z untouched. CalculateOffset must run first, and until it does nothing is
 * followed.
 */
using UnityEngine;

public class FollowingCamera : MyCamera
{
    protected FollowObject _target;
    protected float _offsetX;

    #region Monobehaviour
    public void LateUpdate()
    {
        if (_target && _target.ShouldFollow)
        {
            Vector3 position = transform.position;
            position.x = _target.transform.position.x + _offsetX;
            transform.position = position;
        }
    }
    #endregion Monobehaviour

    public void CalculateOffset(FollowObject target)
    {
        _target = target;
        _offsetX = transform.position.x - target.transform.position.x;
    }
}
