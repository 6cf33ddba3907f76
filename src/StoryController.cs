using UnityEngine;

public class StoryController : MonoBehaviour
{
    public StoryController()
    {
    }

    private void Start()
    {
        Invoke("stop", 1f);
    }

    private void stop()
    {
        TutorialController.instance.stopStory();
    }
}
