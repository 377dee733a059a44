/*
 * Drives the runner forward each frame at speed, and on any trigger hit stops it and shows the
 * question canvas. GameManager restores speed, the crash animation and Obstacle after the next
 * question unless the boss stage is active.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Movement : MonoBehaviour
{
    public float speed = 30;
    [SerializeField]
    public GameObject canvas=null;
    bool activate = true;
    float gravity = 9;
    public bool StayCenter = true;
    public Animator anim=null;
    private QuizDB DB;

    // Start is called before the first frame update
    void Start()
    {
        DB = GameObject.FindObjectOfType<QuizDB>();
        anim=GetComponent<Animator>();
        // Replaces any canvas assigned in the Inspector with the object named Canvas.
        canvas=GameObject.Find("Canvas");
    }
    CharacterController controller;
    private Vector3 moveVector;
    private float verticalVelocity;
    public bool Obstacle = false;
    private Vector3 vectorCenter;
    private Vector3 vectorRight;
    private Vector3 vectorLeft;

    public bool StayRight=false;
    public bool StayLeft=false;
    public bool RightCenter=false;
    public bool CenterRight=false;
    public bool CenterLeft=false;
    public bool LeftCenter = false;
    

    // Update is called once per frame
    void Update()
    {
        // Moves along the object's own forward axis; at speed 30 and 60 frames per second that is
        // half a unit per frame.
        transform.Translate(Vector3.forward*Time.deltaTime*speed);
        // The three lane positions are recomputed every frame from the current y and z, but
        // nothing here moves the player to them.
        vectorCenter=new Vector3(0.07f,transform.position.y,transform.position.z);
        vectorRight = new Vector3(2.43f,transform.position.y, transform.position.z);
        vectorLeft = new Vector3(-2.1f, transform.position.y, transform.position.z);
    }

    void OnTriggerEnter(Collider other) {
        if(other.tag == "obstaculo"){
            anim.SetBool("Choque",true);
        }
        // Every trigger counts as an obstacle stop; only the tag decides whether the crash
        // animation plays.
        Obstacle = true;
        if (DB.StayInBoss==false)
        {
            // Outside the boss stage the trigger object's first child is destroyed, so that object
            // must have a child.
            Destroy(other.transform.GetChild(0).gameObject);
        }
        
        speed = 0;
        canvas.GetComponent<Canvas>().enabled=true;
        Debug.Log("Hola");
        
    }
}
