/*
 * An Attack that adds only a required Rigidbody2D component.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class KuniAttack : Attack {
}
