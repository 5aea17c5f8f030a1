/*
 * Each physics step, unless pcc.toRotate is set, moves this object between two layers and sets the
 * animator's "phasing" flag, depending on whether collie overlaps any layer in phaseMask. While
 * pcc.toRotate is true, the layer and the flag keep their last values.
 */
using UnityEngine;

public class AntiPhase : MonoBehaviour {

    public PlayerControllerCollide pcc;

    [SerializeField]
    BoxCollider2D collie;

    [SerializeField]
    LayerMask phaseMask;

    [SerializeField]
    Animator anim;
    [SerializeField]
    bool isKey;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        if (!pcc.toRotate)
        {
            if (collie.IsTouchingLayers(phaseMask))
            {
                // isKey picks the layer pair: 0 while touching and 1 otherwise when set, or 8 and
                // 12 when not set.
                if (isKey)
                {
                    gameObject.layer = 0;
                }
                else
                {
                    gameObject.layer = 8;
                }
                anim.SetBool("phasing", true);
            }
            else
            {
                if (isKey)
                {
                    gameObject.layer = 1;
                }
                else
                {
                    gameObject.layer = 12;
                }
                anim.SetBool("phasing", false);
            }
        }


    }
}
