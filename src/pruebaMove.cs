/*
 * Moves the object straight toward target each frame by at most speed times the frame time,
 * stopping exactly on it.
 */
using UnityEngine;

public class pruebaMove : MonoBehaviour
{

    [SerializeField]
    public Transform target = null;
    public float speed;

    void Start()
    {

    }
    void Update()
    {
        float step = speed * Time.deltaTime; // calculate distance to move
        transform.position = Vector3.MoveTowards(transform.position, target.position, step);
    }
}
