/*
 * Holds a reference to a pause object; continueGame does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class pauseMenu : MonoBehaviour
{
    [SerializeField]
    private GameObject pause =null;
    public void continueGame()
    {
    }
}
