/*
 * Lets the first player select this object by releasing the "Click" button while its collider
 * touches this one, toggling the thingToSwitch highlight plus colour, activation and scene effects
 * chosen by clickType. Deselecting hides the highlight and related objects, may reveal another
 * object and advance a message, restores colours and clears on. Selecting shows the highlight,
 * recolours borders or text, deselects the sibling instances in otherTexts, and for a nonzero
 * linkNum keeps linked siblings that are on selected. Instances read and write each other's on,
 * text, thingToSwitch and secondHighlight directly, so grouped items share one selection state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering.Universal;

public class ClickOnMeScript : MonoBehaviour
{
    [SerializeField] MessageManagerScript messageManager;
    [SerializeField] GameObject[] player;
    [SerializeField] GameObject thingToSwitch;
    [SerializeField] GameObject secondHighlight;
    [SerializeField] GameObject thingToTurnOn;
    [SerializeField] GameObject thingToTurnOff;
    [SerializeField] GameObject[] otherThingsThatNeedOff;
    BoxCollider2D[] playerColl;
    [SerializeField] SpriteRenderer[] borders;
    // text color change (also used for other stuff)
    [SerializeField] Text text;
    /// <summary>
    /// Text colour saved when a clickType 2, 3 or 5 selection recolours the text; it is written
    /// back on deselection and onto siblings that get deselected or unlinked.
    /// </summary>
    Color lastColor;

    // for other colors
    public int clickType;

    [SerializeField] ClickOnMeScript[] otherTexts;
    /// <summary>
    /// 2, 3 or 4 link this item with the first 1, 2 or 3 entries of otherTexts; 0 turns linking
    /// off, and any other nonzero value only sets on.
    /// </summary>
    [SerializeField] int linkNum;
    /// <summary>
    /// Set true by a selection with nonzero linkNum, and false by deselection or when a linked
    /// sibling finds its group incomplete.
    /// </summary>
    public bool on;
    int numOfRightInputs;

    [SerializeField]
    Animator anim;
    public bool hasUnlocked;


    // Start is called before the first frame update
    void Start()
    {
        hasUnlocked = false;
         on = false;
        numOfRightInputs = 0;
        playerColl = new BoxCollider2D[4];
        int j = 0;
        foreach (var i in player)
        {
            playerColl[j] = player[j].GetComponent<BoxCollider2D>();
            j++;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Acts on button release, so one press toggles once rather than every frame the button is
        // held.
        if (Input.GetButtonUp("Click"))
        {
            if (playerColl[0].IsTouching(GetComponent<BoxCollider2D>()))
            {
                if (thingToSwitch.active)
                {
                    thingToSwitch.SetActive(false);

                    // Objects with a Text component are turned black instead of being deactivated,
                    // so labels stay visible.
                    if(otherThingsThatNeedOff.Length != 0)
                    {
                        foreach (var i in otherThingsThatNeedOff)
                        {
                            if (i.GetComponent<Text>())
                            {
                                i.GetComponent<Text>().color = Color.black;
                            }
                            else
                            {
                                i.SetActive(false);
                            }
                            
                        }
                    }
                    


                    // The message advances only when thingToTurnOn exists and is still hidden, so
                    // clicking again after it is shown does not advance it a second time.
                    if (messageManager != null && thingToTurnOn != null && thingToTurnOn.active == false)
                    {
                        messageManager.ChangeMessage();
                    }
                    
                    if(thingToTurnOn != null)
                    {
                        thingToTurnOn.SetActive(true);
                    }
                    
                    // to deselect things
                    
                    if(secondHighlight != null)
                    {
                        secondHighlight.SetActive(false);
                    }

                    // changes colors back
                    if (clickType == 1)
                    {
                        Color tempColor = borders[2].color;
                        Color tempColor1 = borders[0].color;
                        borders[0].color = tempColor;
                        borders[1].color = tempColor;
                        borders[2].color = tempColor1;
                        borders[3].color = tempColor1;
                    }
                    else if (clickType == 2 || clickType == 3 || clickType == 5)
                    {
                        // Restores the colour saved when the highlight turned on.
                        text.color = lastColor;
                    }

                    // Reached only on deselection, so the flag is saved once the item has been
                    // selected and then clicked again.
                    if (clickType == 5)
                    {
                        PlayerPrefs.SetInt("Secret Levels", 1);
                    }

                    if (clickType == 10)
                    {
                        anim.Play("introToComputerSpace");
                    }
                   

                    on = false;
                }
                else
                {
                    // clickType 11 skips the highlight because the scene is reloaded later in this
                    // same click.
                    if (clickType != 11)
                    {
                        thingToSwitch.SetActive(true);
                    }
                    
                    if(secondHighlight != null)
                    {
                        secondHighlight.SetActive(true); 
                    }
                   

                    //changes colors
                    if (clickType == 1)
                    {
                        // Swaps the border pairs: with 0 and 1 red and 2 and 3 blue, 0 and 1
                        // become blue and 2 and 3 red; deselection swaps them back.
                        Color tempColor = borders[0].color;
                        Color tempColor1 = borders[2].color;
                        borders[0].color = tempColor1;
                        borders[1].color = tempColor1;
                        borders[2].color = tempColor;
                        borders[3].color = tempColor;
                    }
                    else if (clickType == 2 || clickType == 5)
                    {
                        lastColor = text.color;
                        text.color = Color.white;
                    }
                    else if (clickType == 3)
                    {
                        lastColor = text.color;
                        text.color = Color.black;
                    }

                    // for deselecting things with text other than this one
                    if(otherTexts != null)
                    {
                        // Deselects every sibling; for text types their colour becomes this item's
                        // colour from before it was highlighted.
                        foreach (var i in otherTexts)
                        {
                            i.thingToSwitch.SetActive(false);

                            if (i.secondHighlight != null)
                            {
                                i.secondHighlight.SetActive(false);
                            }

                            if (clickType == 2 || clickType == 3)
                            {
                                i.text.color = lastColor;
                            }

                        }
                    }
                    

                   

                    // Runs after the sibling reset above, so linked siblings that are on get their
                    // highlight back while the rest stay deselected.
                    if(linkNum != 0)
                    {
                        // Two-item link: the sibling stays selected with black text if it was on;
                        // otherwise it is reset and marked off.
                        if (linkNum == 2)
                        {
                            if (otherTexts[0].on)
                            {
                                otherTexts[0].thingToSwitch.SetActive(true);
                                otherTexts[0].text.color = Color.black;
                                otherTexts[0].on = true;
                            }
                            else
                            {
                                otherTexts[0].thingToSwitch.SetActive(false);
                                otherTexts[0].text.color = lastColor;
                                otherTexts[0].on = false;
                            }
                        }
                        else if(linkNum == 3)
                        {
                           
                            // Both siblings must be on to keep the group; if either is off, both
                            // are reset together.
                            if (otherTexts[0].on && otherTexts[1].on)
                            {
                                otherTexts[0].thingToSwitch.SetActive(true);
                                otherTexts[0].text.color = Color.black;
                                otherTexts[0].on = true;
                                otherTexts[1].thingToSwitch.SetActive(true);
                                otherTexts[1].text.color = Color.black;
                                otherTexts[1].on = true;
                            }
                            else
                            {
                                otherTexts[0].thingToSwitch.SetActive(false);
                                otherTexts[0].text.color = lastColor;
                                otherTexts[0].on = false;
                                otherTexts[1].thingToSwitch.SetActive(false);
                                otherTexts[1].text.color = lastColor;
                                otherTexts[1].on = false;
                            }
                        }
                        else if(linkNum == 4)
                        {
                            // All three siblings must be on; completing the four-item group sets
                            // hasUnlocked and plays the unlock animation.
                            if (otherTexts[0].on && otherTexts[1].on && otherTexts[2].on)
                            {
                                otherTexts[0].thingToSwitch.SetActive(true);
                                otherTexts[0].text.color = Color.black;
                                otherTexts[0].on = true;
                                otherTexts[1].thingToSwitch.SetActive(true);
                                otherTexts[1].text.color = Color.black;
                                otherTexts[1].on = true;
                                otherTexts[2].thingToSwitch.SetActive(true);
                                otherTexts[2].text.color = Color.black;
                                otherTexts[2].on = true;

                                hasUnlocked = true;
                                anim.Play("unlockedAltMode");


                            }
                            else
                            {
                                otherTexts[0].thingToSwitch.SetActive(false);
                                otherTexts[0].text.color = lastColor;
                                otherTexts[0].on = false;
                                otherTexts[1].thingToSwitch.SetActive(false);
                                otherTexts[1].text.color = lastColor;
                                otherTexts[1].on = false;
                                otherTexts[2].thingToSwitch.SetActive(false);
                                otherTexts[2].text.color = lastColor;
                                otherTexts[2].on = false;
                            }
                        }
                        
                      
                        // This item becomes on even when its siblings were reset, so it can start
                        // a new group on later clicks.
                        on = true;
                    }
               

                    if(clickType == 15)
                    {
                        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
                    }

                    if (clickType == 11)
                    {
                        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
                    }

                    if(thingToTurnOff != null)
                    {
                        thingToTurnOff.SetActive(false);
                    }

                   


                }

            }
        }
    }//update

   
}
