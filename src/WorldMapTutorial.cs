using UnityEngine;

public class WorldMapTutorial : MonoBehaviour
{
    /// <summary>
    /// Shows the pointer (child 0) at target and moves the tutorial on to step 2.
    /// </summary>
    public void playTutorial(Transform target)
    {
        Transform pointer = transform.GetChild(0);
        pointer.gameObject.SetActive(true);
        pointer.position = target.position;
        DataManager.instance.progress.tutorialStep = 2;
        DataManager.instance.SaveGameProgress();
    }
}
