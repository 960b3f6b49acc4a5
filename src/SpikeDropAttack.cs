/*
 * A spawnable spike that kills any Ninja entering its trigger and flips itself upright after
 * landing. Any collision marks it Grounded and makes its body non-kinematic. From then on, each
 * update it is at rest with its z rotation near 180 degrees, an upward FlipForce is applied at the
 * upper-right corner of its bounds, turning it over. The base Update runs first and handles
 * lifetime.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class SpikeDropAttack : Spawnable {
    
    public Vector2 Speed;
    public bool FreezeMovementWhileFalling;

    [Range(0, 500)]
    public float FlipForce;
    protected Rigidbody2D _rigidBody;
    protected Collider2D _collider;
    protected Vector3 _upperRightOffset;

    //Is this Rigidbody2D currently grounded ?
    public bool Grounded { get; set; }

    public void Start () {
        _rigidBody = GetComponent<Rigidbody2D>();
        _collider = GetComponent<Collider2D>();
        // The positive half-extents, so the flip force is applied at the upper-right corner of the
        // bounds.
        _upperRightOffset = new Vector3(_collider.bounds.extents.x, _collider.bounds.extents.y, 0.0f);
    }

    public void OnCollisionEnter2D(Collision2D collision)
    {
        Grounded = true;
        // Making the body non-kinematic lets the flip force act; this class does not reset
        // Grounded afterwards.
        _rigidBody.isKinematic = false;
    }

    public void OnTriggerEnter2D(Collider2D collider)
    {
        Ninja ninja = collider.gameObject.GetComponent<Ninja>();
        if(ninja != null)
        {
            Debug.Log("Spike Hit Ninja");
            ninja.Kill();
        }
    }
	
	// Update is called once per frame
	public override void Update () {
        base.Update();
        if (_rigidBody != null && Grounded)
        {
            // Exact zero vertical velocity means a flip is tried only once the body has settled.
            if (_rigidBody.velocity.y == 0.0f)
            {
                // eulerAngles reports z in 0..360, so this window covers an upside-down spike
                // within 10 degrees.
                if (transform.rotation.eulerAngles.z >= 170.0f && transform.rotation.eulerAngles.z <= 190.0f)
                {
                    Debug.Log("Flipping Object");
                    _rigidBody.AddForceAtPosition((new Vector2(0.0f, 1.0f) * FlipForce), transform.position + _upperRightOffset);
                }
                if (transform.rotation.eulerAngles.z <= -170.0f && transform.rotation.eulerAngles.z >= -190.0f)
                {
                    Debug.Log("Flipping Object");
                    _rigidBody.AddForceAtPosition((new Vector2(0.0f, 1.0f) * FlipForce), transform.position + _upperRightOffset);
                }
            }
        }
	}
}
