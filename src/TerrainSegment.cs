/*
 * Measures a terrain segment from its ground children and gives it a trigger collider that reports
 * the ninja entering it. Process runs on Start when CalculateEdgesOnStartup is set, or when the
 * factory calls it after cloning. It creates the four position gizmos, replaces the trigger
 * collider, marks the segment inactive, finds the stitch and extreme points, and records the
 * current position as SpawnPosition. The order matters because the extents step writes the
 * collider offset and the gizmo positions, so both must exist first. The Scaled variants multiply
 * the local points by the segment's local scale and feed Width and Height.
 */
using UnityEngine;

public class TerrainSegment : MonoBehaviour 
{
	public bool CalculateEdgesOnStartup;
	public TerrainController ControllerRef;	
	public Vector3 LeftStitchPosition { get; set; }
	public Vector3 RightStitchPosition { get; set; }
	public Vector3 LeftStitchPositionScaled { get; set; }
	public Vector3 RightStitchPositionScaled { get; set; }
	public Vector3 HigestPoint;
	public Vector3 HigestPointScaled;
	/// <summary>
	/// The position at processing time, which ReturnToSpawnPosition moves the segment back to.
	/// </summary>
	public Vector3 SpawnPosition { get; set; }
	public Vector3 LowestPoint { get; set; }
	public Vector3 LowestPointScaled { get; set; }
	public float Width { get; set; }
	public float Height { get; set; }
	/// <summary>
	/// Process sets this to false, and the factory sets it to true when it hands the segment out.
	/// </summary>
	public bool Active { get; set; }


	protected bool _pointsSet;
	protected BoxCollider2D _boxCollider { get; set; }

    public float BoxColliderHeight;

	protected PositionGizmo _leftStitchGizmo;
	protected PositionGizmo _rightStitchGizmo;
	protected PositionGizmo _highestPointGizmo;
	protected PositionGizmo _lowestPointGizmo;

	#region Monobehaviour
	// Use this for initialization
	public void Start () 
	{
		if(CalculateEdgesOnStartup)
		{
			Process();
		}
	}
	#endregion Monobehaviour

	public void Process()
	{
		SetupGizmos();
        SetupBoxCollider();


	    Active = false;

		FindLeftAndRightStitchPosition();

        SpawnPosition = transform.position;
	}

	protected void SetupBoxCollider()
	{
		if (_boxCollider != null)
		{
			// Destroy takes effect at the end of the frame, so the reference is cleared at once to
			// make the new collider the only one this class uses.
			Destroy (_boxCollider);
			_boxCollider = null;
		}

		_boxCollider = gameObject.AddComponent<BoxCollider2D>();
		_boxCollider.isTrigger = true;
        // Keeps the width the collider was created with and sets only its height from
        // BoxColliderHeight.
        _boxCollider.size = new Vector2(_boxCollider.size.x, BoxColliderHeight);

    }

	#region collision
	public void OnTriggerEnter2D(Collider2D collider)
	{
		Ninja ninja = collider.gameObject.GetComponent<Ninja>();


		// Only a live ninja counts, and nothing is reported when no controller is assigned.
		if(ControllerRef != null && ninja != null && ninja.Alive)
		{			
			ControllerRef.SegmentEntred(this, collider);
		}
	}
	#endregion 

	protected void SetupGizmos()
	{
		InstantiateGizmo(ref _leftStitchGizmo, Color.green, "Left Gizmo");
		InstantiateGizmo(ref _rightStitchGizmo, Color.red, "Right Gizmo");
		InstantiateGizmo(ref _highestPointGizmo, Color.blue, "Highest Point Gizmo");
		InstantiateGizmo(ref _lowestPointGizmo, Color.cyan, "Lowest Point Gizmo");
	}

	protected void InstantiateGizmo(ref PositionGizmo gizmo, Color color, string name)
	{
		if (gizmo == null)
		{
			// Each gizmo is created only once, so calling Process again reuses the existing gizmo
			// children instead of adding new ones.
			gizmo = (new GameObject()).AddComponent<PositionGizmo>();	
			gizmo.name = name;
			gizmo.transform.parent = transform;
			gizmo.DrawColor = color;
		}
	}
	public void ReturnToSpawnPosition()
	{
		transform.position = SpawnPosition;
	}

	protected void CalculateWidthAndHeight()
	{
		// For example, a left edge at -4 and a right edge at 6 give a width of 10.
		Width = RightStitchPositionScaled.x - LeftStitchPositionScaled.x;
		// For example highest 2 and lowest -1 gives 3.
		Height = HigestPointScaled.y - LowestPointScaled.y;
	}

	protected void FindLeftAndRightStitchPosition()
	{
		LeftStitchPosition = new Vector3();
		RightStitchPosition = new Vector3();
		_pointsSet = false;

		// The first child seeds both edges; the first ground child then sets them, as it does the
		// extremes below, so a non-ground first child outside the ground pieces is not kept.
		if (transform.childCount > 0)
		{
			LeftStitchPosition = transform.GetChild(0).transform.localPosition;
			RightStitchPosition = transform.GetChild(0).transform.localPosition;
		}

		foreach (Transform t in transform)
		{
			BoxCollider2D collider = t.GetComponent<BoxCollider2D>();

			// Only children with a BoxCollider2D whose tag contains "Ground" count toward the
			// extents.
			if (collider && collider.tag.Contains("Ground"))
			{
				// Edges come from the collider's size centred on the child's local position, so a
				// box 4 wide at x 3 spans 1 to 5. The collider's own offset and the child's scale
				// are not used.
				float HalfX = collider.size.x / 2;
				float HalfY = collider.size.y / 2;
				Vector3 leftSide = new Vector3(t.localPosition.x - HalfX, t.localPosition.y);
				Vector3 rightSide = new Vector3(t.localPosition.x + HalfX, t.localPosition.y);
                // The highest and lowest points keep x at 0, since only their y values are
                // compared and used.
                Vector3 highestPoint = new Vector3(0, t.localPosition.y + HalfY);
                Vector3 lowestPoint = new Vector3(0, t.localPosition.y - HalfY);

				// While _pointsSet is false the first ground child sets all four extremes, and
				// later children replace an extreme only when they reach further out.
				if (!_pointsSet || leftSide.x <= LeftStitchPosition.x)
				{
					LeftStitchPosition = leftSide;
					LeftStitchPositionScaled = LeftStitchPosition.ApplyScale(transform.localScale);
				}
					
				if (!_pointsSet || rightSide.x >= RightStitchPosition.x)
				{
					RightStitchPosition = rightSide;
					RightStitchPositionScaled = RightStitchPosition.ApplyScale(transform.localScale);
				}

				if (!_pointsSet || highestPoint.y > HigestPoint.y)
				{
					HigestPoint = highestPoint;
					HigestPointScaled = HigestPoint.ApplyScale(transform.localScale);
				}

				if (!_pointsSet || lowestPoint.y < LowestPoint.y)
				{
					LowestPoint = lowestPoint;
					LowestPointScaled = LowestPoint.ApplyScale(transform.localScale);
				}


				_pointsSet = true;
			}
		}
        // Places the trigger's centre at the left edge, level with the highest point.
        _boxCollider.offset = new Vector2(LeftStitchPosition.x, HigestPoint.y);

        _leftStitchGizmo.transform.localPosition = LeftStitchPosition;
		_rightStitchGizmo.transform.localPosition = RightStitchPosition;
		_highestPointGizmo.transform.localPosition = HigestPoint;
		_lowestPointGizmo.transform.localPosition = LowestPoint;

		CalculateWidthAndHeight();
	}
}
