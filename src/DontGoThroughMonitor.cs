/*
 * Keeps a minigame box from moving into walls. Awake gathers the colliders of objects tagged
 * Floor, and each frame this wall zeroes one axis of the box's movement when it touches the floor
 * collider that matches wallNum.
 */
using UnityEngine;

public class DontGoThroughMonitor : MonoBehaviour
{
    [SerializeField] MiniGameBoxControllerScript box;
    public int wallNum;

    GameObject[] floorColds;
    BoxCollider2D[] floorColis;

    int i;

    private void Awake()
    {
        floorColis = new BoxCollider2D[4];
        i = 0;

        floorColds = GameObject.FindGameObjectsWithTag("Floor");
        foreach (var item in floorColds)
        {
            floorColis[i] = item.GetComponent<BoxCollider2D>();
            i++;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // wallNum 1 to 4 pairs with floor colliders 0 to 3 and cancels left, right, up and down
        // movement in that order; movement away from the wall is still allowed.
        if(GetComponent<BoxCollider2D>().IsTouching(floorColis[0]) && wallNum == 1 && box.movement.x < 0)
        {
            box.movement.x = 0;
        }
        if(GetComponent<BoxCollider2D>().IsTouching(floorColis[1]) && wallNum == 2 && box.movement.x > 0)
        {
            box.movement.x = 0;
        }
        if(GetComponent<BoxCollider2D>().IsTouching(floorColis[2]) && wallNum == 3 && box.movement.y > 0)
        {
            box.movement.y = 0;
        }
        if(GetComponent<BoxCollider2D>().IsTouching(floorColis[3]) && wallNum == 4 && box.movement.y < 0)
        {
            box.movement.y = 0;
        }



    }
}
