/*
 * Runs the quiz round. On start it fetches a question list from a web API and turns each entry
 * into a Question component. Each question goes into QuizDB's normal list or its boss list, and
 * then QuizUI shows one. Answer clicks come back through SetAnswer, which colors the button, plays
 * a sound and takes a life on a wrong answer; after a wait it shows the next question, and it
 * loads the lose scene when lives run out. NextQuestion also resets the player's Movement so the
 * run continues unless the boss stage is active, and pauseGame toggles the pause canvas and
 * Time.timeScale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using SimpleJSON;
using UnityEngine.UI;
using  UnityEngine.SceneManagement;
using UnityEngine.Video;
[RequireComponent(typeof(AudioSource))]
public class GameManager : MonoBehaviour
{
    [SerializeField]
    private Color correctColor = Color.black;
    [SerializeField]
    private Color incorrectColor = Color.black;
    [SerializeField]
    private AudioClip correctSound=null;
    [SerializeField]
    private AudioClip incorrectSound=null;
    /// <summary>
    /// Seconds SetAnswerRoutine waits after an answer before moving to the next question.
    /// </summary>
    [SerializeField]
    private float time;
    [SerializeField]
    public GameObject pregunta= null;

    [SerializeField]
    private GameObject pause = null;

    public GameObject player=null;
    [SerializeField]
    public GameObject textVidas=null;

    [SerializeField]
    public int numVidas;

    [SerializeField]
    public GameObject canvas=null;

    private QuizDB DB;
    private QuizUI UI;
    private AudioSource audioSource;
    private VideoPlayer vp;
    private bool isPaused = false;
    // Start is called before the first frame update
   
    void Start(){
        DB = GameObject.FindObjectOfType<QuizDB>();
        UI = GameObject.FindObjectOfType<QuizUI>();
        audioSource = GetComponent<AudioSource>();
        vp =GameObject.Find("Video").GetComponent<VideoPlayer>();
        StartCoroutine(GetVideos());
        // The pause canvas starts hidden because isPaused begins false.
        pause.GetComponent<Canvas>().enabled=isPaused;
    }
    // Update is called once per frame
    public void Update(){
        
    }

    public void pauseGame(){
       isPaused =!isPaused; 
        pause.GetComponent<Canvas>().enabled=isPaused;
        if(isPaused==true){
            // A time scale of 0 stops time-scaled motion, e.g. Movement's Translate uses
            // Time.deltaTime, so the runner freezes while paused.
            Time.timeScale =0;
        }else{
            Time.timeScale =1;
        }
    }

    public void continueGame()
    {
        // Flips the pause flag and shows or hides the canvas to match, but always restores the
        // time scale to 1.
        isPaused = !isPaused;
        pause.GetComponent<Canvas>().enabled = isPaused;
        Time.timeScale = 1;
    }

    private void NextQuestion(){
        // QuizDB returns null when no questions remain, and QuizUI.construct then loads the win
        // scene; SetAnswer becomes the click callback of every option button.
        UI.construct(DB.GetRandomQuestion(), SetAnswer);
        // Outside the boss stage this undoes what Movement.OnTriggerEnter set on collision: speed
        // goes back to 10, the crash animation is turned off and Obstacle is cleared.
        if(DB.StayInBoss==false){
            player.GetComponent<Movement>().speed=10f;
            player.GetComponent<Movement>().anim.SetBool("Choque",false);
            player.GetComponent<Movement>().Obstacle= false;
        }
    }
    void SetAnswer(OptionButton op){
        StartCoroutine(SetAnswerRoutine(op));
    }

    public IEnumerator GetVideos(){
        // Hides the question canvas while the list downloads.
        canvas.GetComponent<Canvas>().enabled=false;
        using UnityWebRequest api = UnityWebRequest.Get("https://quiz-api.example/api/videos/list");
        yield return api.SendWebRequest();

        // On a failed request only the error is logged, so no question is shown.
        if (api.result != UnityWebRequest.Result.Success)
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
                // Each question is a Question component added to this GameManager's own object.
                Question obj = gameObject.AddComponent<Question>();
                List<Option> options= new List<Option>
                {
                    new Option(jsonString[i]["opcion1"]),
                    new Option(jsonString[i]["opcion2"]),
                    new Option(jsonString[i]["opcion3"]),
                    new Option(jsonString[i]["opcion4"])
                };

                // respuesta is 1-based, e.g. respuesta 3 marks options[2], the third option, as
                // correct.
                options[jsonString[i]["respuesta"]-1].Correct = true;
                obj.text = jsonString[i]["pregunta"];
                obj.options = options.ToList();
                obj.urlVideo = "https://videos.example/Videos/" + jsonString[i]["url"];
                // Entries flagged boss go to the boss list, which QuizDB serves only after the
                // normal list is empty.
                if (jsonString[i]["boss"].AsBool==false){
                    DB.m_questionsList.Add(obj);
                }else{
                    DB.m_questionsList_boss.Add(obj);
                }
            }
            // Runs once, after every entry is loaded, to show the first question.
            NextQuestion();
        }
    }

    IEnumerator SetAnswerRoutine(OptionButton op){
        // Stopping a sound that is still playing lets a quick second answer restart playback with
        // the new clip.
        if(audioSource.isPlaying){
            audioSource.Stop();
        }
        audioSource.clip = op.option.Correct ? correctSound : incorrectSound;
        // setColor also disables the button, so the option can't be clicked again until the next
        // Construct.
        op.setColor(op.option.Correct ? correctColor : incorrectColor);
        audioSource.Play();
        if(op.option.Correct==false){
            numVidas-=1;
            textVidas.GetComponent<Text>().text=numVidas.ToString();
        }
        // NextQuestion runs before the lives check, so on the answer that ends the game the next
        // question is still built just before the lose scene loads.
        yield return new WaitForSeconds(time);
        NextQuestion();
        if(numVidas<=0){
            SceneManager.LoadScene("LoseGame");
        }
    }
}
