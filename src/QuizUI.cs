/*
 * Shows a question: loads its video into the Video player, writes the question text and binds each
 * option button, or loads the win scene when given no question. When the video is prepared, it
 * sets up the progress slider, plays briefly from frame 1 and pauses, leaving a still preview. The
 * slider then follows playback in Update and can seek the video.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

public class QuizUI : MonoBehaviour
{
    [SerializeField]
    private Text question = null;
    [SerializeField]
    private GameObject canvas = null;

    [SerializeField]
    private List<OptionButton> listBotones = null;

    [SerializeField]
    private Sprite playImage = null;
    [SerializeField]
    private Sprite pauseImage = null;
    private VideoPlayer vp;
    private Slider sl;
    private QuizDB DB;

    public void Start()
    {
        DB = GameObject.FindObjectOfType<QuizDB>();
    }
    public void construct(Question q,Action<OptionButton> callback){
        if(q!=null){
            vp = GameObject.Find("Video").GetComponent<VideoPlayer>();
            vp.url = q.urlVideo;
            vp.Prepare();
            // Removing the handler before adding it keeps it from being attached twice across
            // questions.
            vp.prepareCompleted -= Preparado;
            vp.prepareCompleted += Preparado;
            Debug.Log(vp.isPrepared);
            question.text=q.text;
            for (int i = 0; i < listBotones.Count; i++)
            {
                // Each button takes the option at its own index, so a question needs at least as
                // many options as there are buttons.
                listBotones[i].Construct(q.options[i], callback);
            }
            // Outside the boss stage the canvas is hidden so the run continues; Movement shows it
            // again on the next trigger.
            if(DB.StayInBoss==false){
                canvas.GetComponent<Canvas>().enabled=false;
            }
        }else{
            SceneManager.LoadScene("WinScene");
        }
    }

    void deactivateCanvas(){
        canvas.SetActive(false);
    }

    void Preparado(VideoPlayer vid){
        sl = GameObject.Find("ProgressBar").GetComponent<Slider>();
        sl.minValue = 0;
        // The slider range is in frames, e.g. a 300-frame video gives 0 to 300, matching the frame
        // value Update writes.
        sl.maxValue = vp.frameCount;
        vid.frame = 1;
        vid.Play();
        // Pausing after 0.15 seconds shows the first frames as a preview instead of playing the
        // whole clip.
        Invoke("PauseVideo",0.15f);
        Debug.Log("buenas noches familia hoy se come");
    }

    void Update()
    {
        if(vp != null && vp.isPrepared && vp.isPlaying){
            sl.value = vp.frame;
        }
    }

    public void PauseVideo(){
        if(vp.isPlaying){
            vp.Pause();
        }
    }

    public void PlayVideoInFrame(){
        if(vp.isPaused){
            // Seeks to the slider's frame, and does so only when the video is paused.
            vp.frame =(long)sl.value;
            vp.Play();

        }
    }

    public void PauseAndPlay(){
        if(vp.isPlaying){
            vp.Pause();
        }else{
            vp.Play();
        }
    }
}
