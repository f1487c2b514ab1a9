using UnityEngine;

public class TutorialController : MonoBehaviour
{
    public bool[] tutorialSeen;
    public GameObject[] tutorials;

    public void ShowTutorial(int id) {
        // Callers may repeat this every frame; a tutorial opens only the first time.
        if (!tutorialSeen[id]) {
            tutorialSeen[id] = true;
            tutorials[id].SetActive(true);
        }
    }
}
