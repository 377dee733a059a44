/*
 * Button handlers that quit the application or load the main scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CloseGame : MonoBehaviour
{
    public void closeGame()
    {
        Debug.Log("hola");
        Application.Quit();
    }
    public void volver()
    {
        SceneManager.LoadScene("MainScene");
    }
}
