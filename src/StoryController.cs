/*
 * One second after starting, asks the tutorial singleton to stop the story.
 */
using UnityEngine;

public class StoryController : MonoBehaviour
{
    private void Start()
    {
        Invoke("stop", 1f);
    }

    private void stop()
    {
        TutorialController.instance.stopStory();
    }
}
