/*
 * Holds data only; FollowingCamera tracks this object while ShouldFollow is true.
 */
using UnityEngine;

public class FollowObject : MonoBehaviour
{
    public bool ShouldFollow;
    public FollowingCamera FollowingCamera;
}
