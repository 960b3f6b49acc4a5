/*
 * Moves a spawned star along world x at CurrentSpeed units per second and spins it 20 degrees per
 * unit of speed. It is destroyed on a Ground-tagged trigger that has no TerrainSegment component.
 */
using UnityEngine;

public class ThrowingStar : Spawnable {

	public float AditionalSpeed;
	protected float CurrentSpeed;
	
	// Update is called once per frame
	public override void Update () {
        base.Update();
        Vector2 pos = transform.position;
        pos.x += CurrentSpeed * Time.deltaTime;
        transform.position = pos;
        transform.Rotate(new Vector3(0.0f, 0.0f, 1.0f), CurrentSpeed * 20 * Time.deltaTime);
	}

    public void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag.Contains("Ground"))
        {
            TerrainSegment segment = collider.gameObject.GetComponent<TerrainSegment>();
            if (segment == null)
            {
                Destroy(gameObject);
            }
        }
    }

	public void SetInitialSpeed(float speed)
	{
		// The thrower's horizontal speed is added to AditionalSpeed; e.g. 3 plus a thrower at 5
		// gives 8 units per second.
		CurrentSpeed = AditionalSpeed + speed;
    }
}
