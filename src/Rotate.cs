/*
 * While the mouse drags the object, turns it about the up axis by the horizontal mouse movement
 * times 20, converted to radians.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    float rotSpeed=20f;
    [System.Obsolete]
    void OnMouseDrag(){
        
        float rotX = Input.GetAxis("Mouse X") * rotSpeed * Mathf.Deg2Rad;
        transform.RotateAround(Vector3.up, -rotX);
        
    }
}
