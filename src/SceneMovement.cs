/*
 * Button handlers that load the sign-up or login scene; Start and Update do nothing.
 */
using UnityEngine;
using  UnityEngine.SceneManagement;
public class SceneMovement : MonoBehaviour
{
    public void GoToSignUp()
    {
        SceneManager.LoadScene("SignUp");
    }
    public void GoToLogin(){
        SceneManager.LoadScene("Login");
    }
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
