using UnityEngine;

/// <summary>
/// The panel that turns the level; FollowThatBirdScript clears canRotate on the way to the bonus stage.
/// </summary>
public class RotatePanel : MonoBehaviour
{
    public bool canRotate = true;
}
