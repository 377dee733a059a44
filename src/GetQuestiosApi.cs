/*
 * On start, downloads the question list from a local API. For each entry it instantiates the
 * pregunta prefab, fills the Question component's text and four option texts, marks the correct
 * option and stores the object in ListPregntas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using SimpleJSON;

public class GetQuestiosApi : MonoBehaviour
{
    [SerializeField]
    public GameObject pregunta = null;

    public List<GameObject> ListPregntas;
    void Start(){
        StartCoroutine(GetVideos());
    }

    public IEnumerator GetVideos(){
        using UnityWebRequest api = UnityWebRequest.Get("http://localhost:3000/api/videos/list");
        yield return api.SendWebRequest();
        // Only a network error takes the logging branch; an HTTP error response goes on to
        // parsing.
        if (api.isNetworkError)
        {
            Debug.Log(api.error);
        }
        else
        {
            Debug.Log(api.downloadHandler.text);

            var jsonString = JSON.Parse(api.downloadHandler.text);
            Debug.Log(jsonString.Count);
            for (int i = 0; i < jsonString.Count; i++)
            {
                GameObject obj = Instantiate(pregunta);
                obj.GetComponent<Question>().text =jsonString[i]["pregunta"];
                // The prefab's Question must already hold at least four options, because indexes 0
                // to 3 are written in place and not created.
                obj.GetComponent<Question>().options[0].text = jsonString[i]["opcion1"]; 
                obj.GetComponent<Question>().options[1].text = jsonString[i]["opcion2"];
                obj.GetComponent<Question>().options[2].text = jsonString[i]["opcion3"];
                obj.GetComponent<Question>().options[3].text = jsonString[i]["opcion4"];
                
                // respuesta is 1-based, e.g. 2 marks options[1].
                obj.GetComponent<Question>().options[jsonString[i]["respuesta"]-1].Correct=true;
                ListPregntas.Add(obj);
            }
        }
    }
    void Update(){
    }
}
