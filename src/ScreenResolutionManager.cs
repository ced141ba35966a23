using UnityEngine;

public class ScreenResolutionManager : MonoBehaviour
{
    public GameObject TargetForActivation;

    /// <summary>
    /// Forces this object active when the scene starts.
    /// </summary>
    void Start()
    {
        //This is to make sure everything is active before start of the game
        TargetForActivation = gameObject;
        TargetForActivation.SetActive(true);
    }
}
