/*
 * Keeps the camera at a fixed offset from the object tagged Player; the offset is measured once at
 * start and reapplied every frame.
 */
using UnityEngine;

public class CamaraMotor : MonoBehaviour
{
    private Transform lookAt;
    private Vector3 startOffset;
    private Vector3 moveVector;
    void Start(){
        lookAt = GameObject.FindGameObjectWithTag("Player").transform;
        startOffset = transform.position - lookAt.position;
    }

    private void Update() {
        transform.position = lookAt.position + startOffset;
    }
}
