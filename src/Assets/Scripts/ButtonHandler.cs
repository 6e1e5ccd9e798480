using UnityEngine;

/// <summary>
/// Has no members. Scene 3 attaches it and passes it to PlayerMovement.
/// </summary>
public class ButtonHandler : MonoBehaviour
{
}
