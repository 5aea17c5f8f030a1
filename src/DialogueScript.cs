/*
 * Drives menu navigation through the EventSystem. It shows a select prompt matching the stored
 * controller setting, toggles a pause menu on Cancel while saving and restoring the selected
 * button, and reselects the remembered button when a click lands with nothing selected. Other UI
 * calls its public methods to move the selection at once or after two seconds, play an animator
 * state unless it is already current, register catalogue objects and store a difficulty per save
 * file. The delayed selection sets isDone so that the next Update stops this component's
 * coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering.Universal;
using UnityEngine.EventSystems;

public class DialogueScript : MonoBehaviour
{
    [SerializeField] SceneManagerPro sceneMan;
    [SerializeField] EventSystem evsys;
    [SerializeField] Animator anim;
    [SerializeField] GameObject cannotDo, menu, menuButton;
    GameObject lastButton, catButton, catWindow;
    textChangeColor catText;
    bool isDone;

    bool isPaused;

    int diffLevel;

    GameObject lastSelectedButton;

    [SerializeField] bool isDifficulty;

    [SerializeField] Text instructions;

    // Start is called before the first frame update
    void Start()
    {
        isDone = false;
        isPaused = false;
        // Starts as the scene's first selected object; InputLastButton replaces it later.
        lastSelectedButton = evsys.firstSelectedGameObject;

        // ControllerActive reads 0 when it was never saved, giving the keyboard prompt; any other
        // value leaves the text unchanged.
        if (PlayerPrefs.GetInt("ControllerActive") == 1 && instructions != null)
        {
            instructions.text = "A TO SELECT";
        }
        else if (PlayerPrefs.GetInt("ControllerActive") == 0 && instructions != null)
        {
            instructions.text = "SPACE TO SELECT";
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isDone == true)
        {
            isDone = false;
            // StopAllCoroutines ends every coroutine on this component, including other
            // ChoiceDelay calls that are still waiting.
            StopAllCoroutines();
        }

        

        // Pausing is blocked while a level change is in progress and on the difficulty screen.
        if (Input.GetButtonDown("Cancel") && sceneMan.isChangingLevels == false && isDifficulty == false)
        {
            if (isPaused == false)
            {
                isPaused = true;
                menu.SetActive(true);
                // Saved before the selection moves to the menu, so unpause can return to it.
                lastButton = evsys.currentSelectedGameObject;
                ChoiceSelectInstant(menuButton);
            }
            else
            {
                unpause();
            }    
        }

        if (evsys.currentSelectedGameObject == null && Input.GetButtonDown("Click"))
        {
            evsys.SetSelectedGameObject(lastSelectedButton);
        }
        
        
    }

    public void unpause()
    {
        isPaused = false;
        menu.SetActive(false);
        ChoiceSelectInstant(lastButton);
    }

    public void SwitchButton(GameObject button)
    {
        evsys.SetSelectedGameObject(button);
    }

    public void ChoiceSelect(GameObject button)
    {
        StartCoroutine(ChoiceDelay(button));
    }

    public void ChoiceSelectInstant(GameObject button)
    {
        evsys.SetSelectedGameObject(button);
        // Calls OnSelect directly because SetSelectedGameObject does not fire it when the same
        // object is already selected; the button must have an EventTrigger. A null button (nothing
        // was selected when the pause menu opened) only clears the selection.
        if (button != null)
        {
            button.GetComponent<EventTrigger>().OnSelect(null);
        }
    }

    IEnumerator ChoiceDelay(GameObject button)
    {
        // Selection moves two seconds after the call, and the button needs an EventTrigger.
        yield return new WaitForSeconds(2);
        evsys.SetSelectedGameObject(button);
        button.GetComponent<EventTrigger>().OnSelect(null);
        isDone = true;
    }

    public void DetermineAnimation(string animName)
    {
        // Only layer 0 is checked; asking for the state that is already playing shows cannotDo
        // instead of restarting it.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName(animName))
        {
            cannotDo.SetActive(true);
        }
        else
        {
            anim.Play(animName);
            if(cannotDo.activeSelf == true)
            {
                cannotDo.SetActive(false);
            }
            // Needs all three catalogue objects registered through the setters first; then the
            // catalogue button is reselected after two seconds, its window is closed and its text
            // refreshed.
            if (catButton != null && catWindow != null && catText != null)
            {
                ChoiceSelect(catButton);
                catWindow.SetActive(false);
                catText.WhenHighlighted();
            }
        }
    }

    public void CatalogueButton(GameObject button)
    {
        catButton = button;
    }

    public void CatalogueWindow(GameObject window)
    {
        catWindow = window;
    }

    public void CatalogueText(textChangeColor text)
    {
        catText = text;
    }

    public void SwitchDifficulty(int level)
    {
        diffLevel = level;
    }

    public void LockDifficulty()
    {
        // File values outside 1 to 3, including 0 when unset, store nothing.
        if (PlayerPrefs.GetInt("File") == 1)
        {
            PlayerPrefs.SetInt("DifficultyFile1", diffLevel);
        }
        else if (PlayerPrefs.GetInt("File") == 2)
        {
            PlayerPrefs.SetInt("DifficultyFile2", diffLevel);
        }
        else if (PlayerPrefs.GetInt("File") == 3)
        {
            PlayerPrefs.SetInt("DifficultyFile3", diffLevel);
        }
    }

    public void TurnOn(GameObject thing)
    {
        thing.SetActive(true);
    }

    public void TurnOff(GameObject thing)
    {
        thing.SetActive(false);
    }

    public void InputLastButton(GameObject button)
    {
        lastSelectedButton = button;
    }

}
