using UnityEngine;

/// <summary>
/// The player's controller. The other scripts only read its two flags: toRotate while the level is
/// rotating and isPaused while the game is paused.
/// </summary>
public class PlayerControllerCollide : MonoBehaviour
{
    public bool toRotate;
    public bool isPaused;
}
