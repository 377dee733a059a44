/*
 * Checks that the email and password fields are filled, then posts them as a form to the login
 * endpoint. On success it loads the character selection scene; on failure it shows the server's
 * reason text in the error panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using SimpleJSON;
using UnityEngine.UI;
using  UnityEngine.SceneManagement;
public class Login : MonoBehaviour
{
     [SerializeField]
     private GameObject ErrorMessage = null;

    [SerializeField]
    private Text email = null;
    [SerializeField]
    private Text pass = null;

    public void VefifyInputs(){
        bool inputsIsValid=true;

        // Both checks run even after the first fails, so each empty field logs its own message
        // while the panel shows one shared text.
        if(email.text==""){
            ErrorMessage.SetActive(true);
            ErrorMessage.transform.GetChild(0).GetComponent<Text>().text="Llene los campos exigidos";
            Debug.Log("No lleno el campo de email");
            inputsIsValid=false;
        }
        if(pass.text==""){
            ErrorMessage.SetActive(true);
            ErrorMessage.transform.GetChild(0).GetComponent<Text>().text="Llene los campos exigidos";
            Debug.Log("No lleno el campo de contraseña");
            inputsIsValid=false;
        }

        // The request starts only when every check passed.
        if(inputsIsValid){
            Debug.Log("mando datos");
            StartCoroutine(LoginUser());
        }
    }

    IEnumerator LoginUser(){
        WWWForm form = new WWWForm();
        form.AddField("email",email.text);
        form.AddField("password",pass.text);
        using UnityWebRequest api = UnityWebRequest.Post("https://quiz-api.example/api/usuario/login",form);
        yield return api.SendWebRequest();
        // Any non-success result, including an HTTP error, is parsed as JSON, and its reason field
        // is written into the error panel's first child text.
        if (api.result != UnityWebRequest.Result.Success)
        {
            var jsonString = JSON.Parse(api.downloadHandler.text);
            ErrorMessage.SetActive(true);
            ErrorMessage.transform.GetChild(0).GetComponent<Text>().text=jsonString["reason"];
            Debug.Log(api.error);
        }else{
            Debug.Log("Se envio todo correctamente");
            Debug.Log(api.GetHashCode());
            SceneManager.LoadScene("CharacterSelection");
        }
    }
    /// <summary>
    /// Hides the error panel again.
    /// </summary>
    public void closeError(){
        ErrorMessage.SetActive(false);
    }
}
