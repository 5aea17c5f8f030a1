using UnityEngine;
/// <summary>
/// Keeps the logo's songDone flag equal to whether the song has stopped.
/// </summary>
public class endOfPresentationSong : MonoBehaviour
{
    [SerializeField] AudioSource song;
    public Animator logoAnim;
    // Start is called before the first frame update
    void Start()
    {
        logoAnim.SetBool("songDone", false);
    }

    // Update is called once per frame
    void Update()
    {
        // Also true before the song starts or while it is paused.
        if(song.isPlaying == false)
        {
            logoAnim.SetBool("songDone", true);
        }
        else
        {
            logoAnim.SetBool("songDone", false);
        }
    }
}
