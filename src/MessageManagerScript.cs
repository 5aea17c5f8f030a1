using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows hint messages in random order without repeats. After all ten have been shown, it alternates
/// between entries 10 and 11.
/// </summary>
public class MessageManagerScript : MonoBehaviour
{
    [SerializeField]
    string[] messages;
    [SerializeField]
    Text messageBox;
    int[] usedMessages;
    int currentMessage;
    int countEm;
    bool switcheroo;
    // Start is called before the first frame update
    void Start()
    {
        switcheroo = false;
        countEm = 0;
        // Flags for message indices 0 to 9, where 1 means already shown.
        usedMessages = new int[10];
        int place = 0;
        foreach (int i in usedMessages)
        {
            usedMessages[place] = 0;
            place += 1;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ChangeMessage()
    {
        countEm = 0;
        foreach (int i in usedMessages)
        {
            if(i == 1)
            {
                countEm += 1;
            }
        }
        // Random.Range with ints excludes its max, so Random.Range(0, 10) picks from 0 to 9. A count
        // of 10 means every message has been shown; a larger cap would leave the retry loop below
        // spinning forever.
        if(countEm == 10)
        {
            if (switcheroo)
            {
                messageBox.text = messages[11];
                switcheroo = false;
            }
            else
            {
                messageBox.text = messages[10];
                switcheroo = true;
            }
        }
        else
        {
            currentMessage = Random.Range(0, 10);
            while (usedMessages[currentMessage] == 1)
            {
                currentMessage = Random.Range(0, 10);
            }
            messageBox.text = messages[currentMessage];
            usedMessages[currentMessage] = 1;
        }
    } 
}
