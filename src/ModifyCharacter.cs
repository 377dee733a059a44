/*
 * Rotates a character in place while a left or right button is held. Pointer down and up events
 * set and clear two flags, and Update reads them each frame.
 */
using UnityEngine;

public class ModifyCharacter : MonoBehaviour
{    
    [SerializeField]
    private GameObject Character = null;    
    private bool isRotatingLeft=false;
    private bool isRotatingRight=false;

    public void pointerUpRight(){
        isRotatingRight=false;
    }    

    public void pointerDownRight(){
        isRotatingRight=true;
    }

    public void pointerUpLeft(){
        isRotatingLeft=false;
    }    

    public void pointerDownLeft(){
        isRotatingLeft=true;
    }
    void Start(){
    }

    
    void Update()
    {    
        if(isRotatingLeft){
            // Turns at 100 degrees per second around the vertical axis; Vector3.down below turns
            // the opposite way, so if both flags are set the two rotations cancel.
            Character.transform.RotateAround(Character.transform.position, Vector3.up, 100* Time.deltaTime);
        }

        if(isRotatingRight){
            Character.transform.RotateAround(Character.transform.position, Vector3.down, 100* Time.deltaTime);
        }
    }
}
