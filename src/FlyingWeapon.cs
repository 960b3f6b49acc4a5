/*
 * Spins the attack each frame by multiplying its rotation with a z-axis quaternion built from
 * SpinSpeed, and destroys it on a trigger tagged exactly "Ground".
 */
using UnityEngine;

public class FlyingWeapon : Attack {

    public float SpinSpeed = 0.5f;
    public override void Update()
    {
        base.Update();
        transform.rotation *= new Quaternion(0.0f, 0.0f, SpinSpeed, 1.0f);
    }

    public override void OnTriggerEnter2D(Collider2D collider)
    {
        base.OnTriggerEnter2D(collider);
        if(collider.gameObject.tag == "Ground")
        {
            Destroy(gameObject);
        }
    }

}
