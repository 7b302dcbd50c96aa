/*
 * Places this object at the target plus offset each frame and aims it by pitch and yaw accumulated
 * from mouse motion, without networking.
 */
using UnityEngine;

public class gimbal : MonoBehaviour
{

    public Transform target;
    public Vector3 offset;
    float yaw = 0.0f;
    float pitch = 0.0f;

    public float speedH = 2.0f;
    public float speedv = 2.0f;
    public float smoothsp = 0.8f;
    private void Update()
    {
        transform.position = target.position;
        transform.position += offset;
        yaw += speedH * Input.GetAxis("Mouse X");
        pitch -= speedv * Input.GetAxis("Mouse Y");
        transform.eulerAngles = new Vector3(pitch, yaw, 0.0f);
    }
}
