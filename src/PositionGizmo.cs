/*
 * Holds only a colour, and nothing here draws with it.
 */
using UnityEngine;

public class PositionGizmo : MonoBehaviour
{
    public Color DrawColor;
}
