/*
 * Turns collected keys into layered music. Update polls sceneMan.keysCollected and starts every
 * cue plus a zoom animation on the first key. Later keys are counted, and at set totals the next
 * cue fades in or, at the end, all cues fade out. The changed flag marks that the music has
 * started and is read by the box controller before pausing or resuming.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MiniGameHandler : MonoBehaviour
{
    [SerializeField]
    SceneManagerPro sceneMan;
    [SerializeField]
    Animator changeAnim;
    [SerializeField]
    AudioSource[] musicCues;
    [SerializeField]
    float volumeSpeed;
    int cueNum = 1;
    bool animSwitch = true;
    public bool changed;
    int oldCollected;
    int i;
    int total;
    bool cueTurnOn;
    bool finalSwitch;
    // Start is called before the first frame update
    void Start()
    {
        changed = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(sceneMan.keysCollected == 1 && changed == false && oldCollected == 0)
        {
            foreach (AudioSource cue in musicCues)
            {
                cue.Play();
            }
            changeAnim.Play("miniGameSlowZoom");
            changed = true;
            oldCollected += 1;
        }
        if(changed && oldCollected != sceneMan.keysCollected)
        {
            // Restores the base cue to full volume after NoKeyNoise muted it, unless a level
            // change is under way.
            if(musicCues[0].volume < 1 && !sceneMan.isChangingLevels)
            {
                musicCues[0].volume = 1;
            }
            i += 1;
            oldCollected += 1;
            total += 1;
            // Four totals each start a fade-in, moving cueNum from 1 up to 5; total 40 starts the
            // fade-out, which also sets isChangingLevels.
            if(total == 5 || total == 13 || total == 21 || total == 29)
            {
                cueTurnOn = true;
                animSwitch = true;
            }
            if(total == 40)
            {
                finalSwitch = true;
                animSwitch = true;
            }
        }
        if (cueTurnOn)
        {
            RaiseVolume(musicCues[cueNum]);
        }
        if (finalSwitch)
        {
            LowerAllVolume(musicCues);
        }
    }

    void RaiseVolume(AudioSource cue)
    {
        if (cueNum == 1 && animSwitch)
        {
            changeAnim.SetInteger("switchNum", 1);
            animSwitch = false;
        }
        else if(cueNum == 2 && animSwitch)
        {
            changeAnim.SetInteger("switchNum", 2);
            animSwitch = false;
        }
        else if (cueNum == 3 && animSwitch)
        {
            changeAnim.SetInteger("switchNum", 3);
            animSwitch = false;
        }
        else if (cueNum == 4 && animSwitch)
        {
            changeAnim.SetInteger("switchNum", 4);
            animSwitch = false;
        }
        else if (cueNum == 5 && animSwitch)
        {
            changeAnim.SetInteger("switchNum", 5);
            animSwitch = false;
            cueTurnOn = false;
        }
        // AudioSource clamps volume to 1, so the sum lands exactly on 1 and the next cue is
        // chosen; with volumeSpeed 0.5 a fade from 0 takes about two seconds.
        cue.volume += Time.deltaTime * volumeSpeed;
        if(cue.volume == 1)
        {
            cueNum += 1;
            cueTurnOn = false;
        }
    }

    void LowerAllVolume(AudioSource[] cues)
    {
        sceneMan.isChangingLevels = true;
        if(cueNum == 5 && animSwitch)
        {
            changeAnim.SetInteger("switchNum", 5);
            animSwitch = false;
        }
        foreach (AudioSource cue in cues)
        {
            // At 0.1 per second a cue at full volume reaches 0 after ten seconds; the fade stops
            // once the first five cues are all clamped at 0, so at least five cues are needed.
            cue.volume -= Time.deltaTime * 0.1f;
        }
        if(cues[0].volume == 0 && cues[1].volume == 0 && cues[2].volume == 0 && cues[3].volume == 0 && cues[4].volume == 0)
        {
            finalSwitch = false;
        }
    }

    public void PauseSongs()
    {
        foreach (AudioSource cue in musicCues)
        {
            cue.Pause();
        }
    }

    public void ResumeSongs()
    {
        foreach(AudioSource cue in musicCues)
        {
            cue.Play();
        }
    }

    public void NoKeyNoise()
    {
        musicCues[0].volume = 0;
    }
}
