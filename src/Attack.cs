/*
 * Moves an attack in a straight line at Speed units per second and kills any ninja whose collider
 * enters its trigger.
 */
using UnityEngine;

public class Attack : Spawnable
{
    public Vector2 Speed;

    #region Monobehaviour
    public override void Update()
    {
        base.Update();
        transform.position += (Vector3)(Speed * Time.deltaTime);
    }
    #endregion Monobehaviour

    public virtual void OnTriggerEnter2D(Collider2D collider)
    {
        Ninja ninja = collider.gameObject.GetComponent<Ninja>();
        if (ninja != null)
        {
            ninja.Kill();
        }
    }
}
