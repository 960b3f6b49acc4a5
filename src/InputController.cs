/*
 * Space down and Space up mean jump, and T released means throw.
 */
using UnityEngine;

public class InputController : MonoBehaviour
{
    public bool IsJumpDown => Input.GetKeyDown(KeyCode.Space);
    public bool IsJumpUp => Input.GetKeyUp(KeyCode.Space);
    public bool IsThrowUp => Input.GetKeyUp(KeyCode.T);
}
