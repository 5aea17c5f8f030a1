/*
 * Fades a platform in step with its height and makes it passable near the bottom.
 */
using UnityEngine;

public class FloorFadeScript : MonoBehaviour
{
    float platPosition;
    [SerializeField] SpriteRenderer mask;
    [SerializeField] ParticleSystem particle;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Maps y from 4.5 down to -4.5 onto 0 to 1, clamped, so y 0 gives an alpha of 0.5.
        platPosition = Mathf.InverseLerp(4.5f, -4.5f, gameObject.transform.position.y);

        Color colorA = mask.color;
        colorA.a = platPosition;
        mask.color = colorA;
        particle.startColor = colorA;

        // 0.9 is reached at y -3.6 or lower, where the collider is turned off.
        if(platPosition >= 0.9f)
        {
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
        }
        else
        {
            gameObject.GetComponent<BoxCollider2D>().enabled = true;
        }
    }
}
