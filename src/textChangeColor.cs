using UnityEngine;
using UnityEngine.UI;

public class textChangeColor : MonoBehaviour
{
    /// <summary>
    /// Colours the Text on this object white, the same highlight ClickOnMeScript gives.
    /// </summary>
    public void WhenHighlighted()
    {
        GetComponent<Text>().color = Color.white;
    }
}
