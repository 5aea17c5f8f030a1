/*
 * Scrolls a grid tile down each frame. Once it has moved its own height, it spawns one copy at its
 * starting spot so the tiles repeat, and it destroys itself after travelling limitDeath units.
 */
using UnityEngine;

public class GridMovement : MonoBehaviour
{
    [SerializeField] float limitLength;
    [SerializeField] float limitDeath;
    [SerializeField] bool fakeGrid;
    bool hasProcreated;
    private Vector3 position;
    Quaternion rotate = Quaternion.identity;
    SpriteRenderer sprite;
    Vector3 spawnPoint;
    // Start is called before the first frame update
    void Start()
    {
        rotate.eulerAngles = transform.eulerAngles;
        position = transform.position;

        spawnPoint = transform.localPosition;
        sprite = gameObject.GetComponent<SpriteRenderer>();
    }

    float breakPoint;
    // Update is called once per frame
    void Update()
    {
        // Moves a fixed 0.01 per frame, so speed follows frame rate; with a sprite height of 2 the
        // copy appears after about 200 frames.
        gameObject.transform.Translate(new Vector3(0, -0.01f, 0));
        breakPoint += 0.01f;
        if (breakPoint >= Mathf.Abs(sprite.size.y) && !hasProcreated && !fakeGrid)
        {
            position.y = gameObject.transform.position.y - sprite.size.y;
            var cloneGrid = Instantiate(transform, spawnPoint, rotate);

            // When a Spinsaroundsy-tagged object exists, the copy is parented to it and placed at
            // the local spawn point with this tile's rotation.
            if(GameObject.FindGameObjectWithTag("Spinsaroundsy"))
            {
                cloneGrid.parent = GameObject.FindGameObjectWithTag("Spinsaroundsy").transform;
                cloneGrid.transform.localPosition = spawnPoint;
                cloneGrid.transform.rotation = transform.rotation;
            }
           

            hasProcreated = true;
        }

        if(breakPoint >= Mathf.Abs(limitDeath))
        {
            Destroy(gameObject);
        }
    }
}
