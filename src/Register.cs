/*
 * Validates a sign-up form: every field must be filled and both passwords must match. It then
 * posts the name, email, password and a fixed level of 1 to the register endpoint. On success it
 * loads the login scene; on failure it shows the server's message text in the error panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using SimpleJSON;
using UnityEngine.UI;
using  UnityEngine.SceneManagement;
public class Register : MonoBehaviour
{
    [SerializeField]
    private GameObject ErrorMessage = null;
    [SerializeField]
    private Text username = null;

    [SerializeField]
    private Text email = null;
    [SerializeField]
    private Text pass1 = null;
    [SerializeField]
    private Text pass2 = null;

    public void VefifyInputs(){
        bool inputsIsValid=true;
        // Each check runs whatever earlier checks found, and the panel keeps the text of the last
        // failing one, e.g. an empty confirm field with a filled password shows the mismatch
        // message.
        if(username.text==""){
            ErrorMessage.SetActive(true);
            ErrorMessage.transform.GetChild(0).GetComponent<Text>().text="Llene los campos exigidos";
            Debug.Log("No lleno el campo de usuario");
            inputsIsValid=false;
        }
        if(email.text==""){
            ErrorMessage.SetActive(true);
            ErrorMessage.transform.GetChild(0).GetComponent<Text>().text="Llene los campos exigidos";
            Debug.Log("No lleno el campo de email");
            inputsIsValid=false;
        }
        if(pass1.text==""){
            ErrorMessage.SetActive(true);
            ErrorMessage.transform.GetChild(0).GetComponent<Text>().text="Llene los campos exigidos";
            Debug.Log("No lleno el campo de contraseña");
            inputsIsValid=false;
        }
        if(pass2.text==""){
            ErrorMessage.SetActive(true);
            ErrorMessage.transform.GetChild(0).GetComponent<Text>().text="Llene los campos exigidos";
            Debug.Log("No lleno el campo de confirmar contraseña");
            inputsIsValid=false;
        }
        // Two empty passwords compare equal and pass this check, but they have already failed the
        // empty-field checks above.
        if(pass1.text!=pass2.text){
            ErrorMessage.SetActive(true);
            ErrorMessage.transform.GetChild(0).GetComponent<Text>().text="Las contraseñas no coinciden";
            Debug.Log("La contraseña no corresponde con la confirmacion");
            inputsIsValid=false;
        }

        if(inputsIsValid){
            Debug.Log("mando datos");
            StartCoroutine(registerUser());
        }
    }

    IEnumerator registerUser(){
        WWWForm form = new WWWForm();
        form.AddField("nombre",username.text);
        form.AddField("email",email.text);
        form.AddField("password",pass1.text);
        // nivelIngles is always sent as 1.
        form.AddField("nivelIngles",1);

        using UnityWebRequest api = UnityWebRequest.Post("https://quiz-api.example/api/usuario/register",form);
        yield return api.SendWebRequest();
        // A failed result's body is parsed as JSON and its message field is shown, unlike Login,
        // which reads reason.
        if (api.result != UnityWebRequest.Result.Success)
        {
            var jsonString = JSON.Parse(api.downloadHandler.text);
            ErrorMessage.SetActive(true);
            ErrorMessage.transform.GetChild(0).GetComponent<Text>().text=jsonString["message"];
            Debug.Log(api.error);
        }else{
            Debug.Log("Se envio todo correctamente");
            SceneManager.LoadScene("Login");
        }
    }
    /// <summary>
    /// Hides the error panel again.
    /// </summary>
    public void closeError(){
        ErrorMessage.SetActive(false);
    }
}
