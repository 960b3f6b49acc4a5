/*
 * Tests this object's position against colliders whose tag contains "Ground", using 2D raycasts.
 * PointObscructed casts CheckDistance along the transform's local right. On a hit it moves the
 * transform to a clear spot found by FindNoneObstructedPoint. That method recurses upward in steps
 * of 0.1 with a cast 10% longer until nothing is hit. PositionIntercepted casts from a caller's
 * position toward this transform and reports the first ground hit, pulled back slightly toward the
 * caller.
 */
using UnityEngine;

public class EnemyMoveToPosition : PositionGizmo {

    public bool DrawDebug;
    public float CheckDistance;

    public bool PointObscructed(bool avoidObject)
    {
        Vector3 direction = transform.TransformDirection(Vector3.right);
        if(DrawDebug)
        {
            Debug.DrawLine(transform.position, (Vector2)transform.position + new Vector2(CheckDistance, 0.0f), Color.green, 0.1f);
        }
        RaycastHit2D[] hits = Physics2D.RaycastAll(transform.position, direction, CheckDistance);
        foreach (RaycastHit2D hit in hits)
        {
            if (hit.collider != null && hit.collider.tag.Contains("Ground"))
            {
                Debug.Log("Move to point obstructred");
                // Only y is raised by the search, so the point moves straight up out of the ground
                // while keeping its x.
                transform.position = FindNoneObstructedPoint(transform.position);
                Debug.Log("Found none obstructed point YPost: " + transform.position);
                return true;
            }
        }
        return false;
    }

    protected Vector3 FindNoneObstructedPoint(Vector3 startingPos)
    {
        Vector3 direction = transform.TransformDirection(Vector3.right);
        // The 1.1 factor makes this cast reach past the check cast from the same origin and
        // direction, so a point cleared here also passes the next PointObscructed check; e.g.
        // CheckDistance 2 gives a 2.2 cast.
        RaycastHit2D[] hits = Physics2D.RaycastAll(startingPos, direction, CheckDistance * 1.1f);
        foreach (RaycastHit2D hit in hits)
        {
            if (hit.collider != null && hit.collider.tag.Contains("Ground"))
            {
                startingPos.y += 0.1f;
                Debug.Log("Finding none obstructed Point, detected collision against Name:" + hit.collider.gameObject.name);
                Debug.Log("Finding None Obstructed Point Recursion, YPos: "+ startingPos.y);
                return FindNoneObstructedPoint(startingPos);
            }
        }
        return startingPos;
    }

    public bool PositionIntercepted(Vector3 currentPos, ref Vector3 interception)
    {
        Vector3 direction = (transform.position - currentPos).normalized;
        float distance = (transform.position - currentPos).magnitude;
        if(DrawDebug)
        {
            Debug.DrawLine(currentPos, transform.position, Color.blue, 0.1f);
        }
        RaycastHit2D[] hits = Physics2D.RaycastAll(currentPos, direction, distance);
        foreach (RaycastHit2D hit in hits)
        {
            if (hit.collider != null && hit.collider.tag.Contains("Ground"))
            {
                interception = hit.point;
                // Stepping back 0.1 along the travel direction leaves the interception just in
                // front of the surface; interception is only written when true is returned.
                interception = interception - (direction * 0.1f);
                Debug.Log("Interception");
                return true;
            }
        }
        return false;
    }
}
