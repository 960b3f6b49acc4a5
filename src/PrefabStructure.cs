/*
 * Pairs a prefab object with an attack type, Shoot or Drop.
 */
using UnityEngine;

public class PrefabStructure
{
    public enum AttackType
    {
        Shoot = 0,
        Drop,
    }
    public GameObject ObjectPrefab;
    public AttackType Attack;
}
