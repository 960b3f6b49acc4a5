using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays the factory's segments end to end ahead of the ninja and returns those left behind.
/// </summary>
public class TerrainController : MonoBehaviour
{
    public TerrainSegmentFactory FactoryRef;
    public int SegmentsAhead;

    protected List<TerrainSegment> _segments = new List<TerrainSegment>();

    #region Monobehaviour
    public void Start()
    {
        ResetTerrain();
    }
    #endregion Monobehaviour

    public void ResetTerrain()
    {
        _segments.ForEach(x => FactoryRef.ReturnSegmentToPool(x));
        _segments.Clear();
        for (int index = 0; index <= SegmentsAhead; index++)
        {
            LaySegment();
        }
    }

    /// <summary>
    /// Returns the segments more than one behind the entered one first, so that a small pool can
    /// lay them again ahead.
    /// </summary>
    public void SegmentEntred(TerrainSegment segment, Collider2D collider)
    {
        int index = _segments.IndexOf(segment);
        for (; index > 1; index--)
        {
            FactoryRef.ReturnSegmentToPool(_segments[0]);
            _segments.RemoveAt(0);
        }
        while (_segments.Count - 1 - index < SegmentsAhead)
        {
            if (!LaySegment())
            {
                break;
            }
        }
    }

    protected bool LaySegment()
    {
        TerrainSegment segment = FactoryRef.GetRandomSgement();
        if (segment == null)
        {
            return false;
        }
        segment.ControllerRef = this;
        // The first segment's left stitch point sits on this object; each next one meets the right
        // stitch point of the one before.
        Vector3 stitch = _segments.Count == 0 ? transform.position : _segments[_segments.Count - 1].transform.position + _segments[_segments.Count - 1].RightStitchPositionScaled;
        segment.transform.position = stitch - segment.LeftStitchPositionScaled;
        _segments.Add(segment);
        return true;
    }
}
