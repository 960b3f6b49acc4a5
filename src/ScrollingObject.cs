/*
 * Moves an object in a straight line toward its current PathPoint target at ScrollingSpeed units
 * per second, and may add a small random offset to that target. The object's owner calls
 * MoveTowardsTarget each frame. Each call records the step length in LastMovedDistance, and
 * ScrollingPath compares that with the remaining distance to decide when to switch targets.
 * UpdateDistances re-aims at the same target whenever the distance starts to grow after an
 * overshoot.
 */
using UnityEngine;




public class ScrollingObject : MonoBehaviour 
{
    public bool SlightlyRandomTargets;
    public float ScrollingSpeed;
    public float LastMovedDistance;
    public float LastDistanceFromTarget;
    protected Vector3 _slightlyRandomedTargetPosition;
    protected Vector3 MovementDirection { get; set; }
    public PathPoint CurrentPathTarget;


    

    #region Monobehaviour

	// Use this for initialization
	public void Start () 
    {
        SetNewTarget(CurrentPathTarget);
    }
    #endregion Monobehaviour

    public void SetNewTarget(PathPoint target)
    {
        if(SlightlyRandomTargets)
        {
            Vector2 pos = target.transform.position;
            // The integer overload of Random.Range excludes its maximum, so the x offset is -1 or
            // 0, while y gets a float offset between 0 and 0.5.
            pos.x += Random.Range(-1, 1);
            pos.y += Random.Range(0.0f, 0.5f);

            _slightlyRandomedTargetPosition = pos;
        }
        else
        {
            _slightlyRandomedTargetPosition = target.transform.position;
        }

        MovementDirection = (_slightlyRandomedTargetPosition - transform.position).normalized;
        CurrentPathTarget = target;
    }

    public void MoveTowardsTarget()
    {
        transform.position += MovementDirection * (ScrollingSpeed * Time.deltaTime);
        LastMovedDistance = ScrollingSpeed * Time.deltaTime;
        UpdateDistances();
    }

    protected void UpdateDistances()
    {
        float currentDistanceFromPoint = (_slightlyRandomedTargetPosition - transform.position).magnitude;

        // A growing distance means the object has passed the target, so the direction is
        // recomputed, and with SlightlyRandomTargets this also draws a new offset.
        if (currentDistanceFromPoint > LastDistanceFromTarget)
        {
            SetNewTarget(CurrentPathTarget);
        }

        LastDistanceFromTarget = currentDistanceFromPoint;
    }


    public float GetDistanceFromPoint()
    {
        return (_slightlyRandomedTargetPosition - transform.position).magnitude;
    }
}
