using UnityEngine;
using System.Collections.Generic;


public class ScrollingPath : MonoBehaviour 
{
    public bool Loop;
    protected List<ScrollingObject> ObjectList = new List<ScrollingObject>();
    protected List<PathPoint> PointList = new List<PathPoint>();


    #region Monobehaviour

    // Use this for initialization
    void Start()
    {
        ObjectList.AddRange(GetComponentsInChildren<ScrollingObject>());
        PointList.AddRange(GetComponentsInChildren<PathPoint>());
    }

    // Update is called once per frame
    void Update()
    {
        //Check it a box is close enough to a point / or has moved past it, then set new target or 
        foreach (ScrollingObject o in ObjectList)
        {
            float distanceFromPoint = o.GetDistanceFromPoint();
            float lastMovedDistance = o.LastMovedDistance;

            // Arrival counts once the target is within one frame's step plus 0.2, so a fast object
            // does not skip past it.
            if (distanceFromPoint < (lastMovedDistance + 0.2))
            {
                int index = PointList.IndexOf(o.CurrentPathTarget);

                // A target missing from the list gives index -1, so the next target becomes the
                // first point.
                if ((index + 1) == PointList.Count)
                {
                    // If we are at the last point, then loop if we've enabled it
                    if (!Loop)
                    {
                        // Without Loop the object jumps back to the first point; with Loop it
                        // travels there along the path.
                        o.transform.position = PointList[0].transform.position;
                    }

                    o.SetNewTarget(PointList[0]);
                }
                else
                {
                    o.SetNewTarget(PointList[index + 1]);
                }
            }
            else
            {
                o.MoveTowardsTarget();
            }
        }
    }
    #endregion Monobehaviour
}
