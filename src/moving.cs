/*
 * Pushes a rigidbody with WASD relative to a camera and jumps on Space.
 */
using UnityEngine;

public class moving : MonoBehaviour
{
    public Rigidbody rb;
    public float muti;
    public Camera Camdirect;
    bool jump;
    private void Update()
    {
        // GetKeyDown is true for only one frame, which a physics step can miss, so the press is
        // stored until FixedUpdate uses it.
        if (Input.GetKeyDown("space"))
        {
            jump = true;
        }
    }
    private void FixedUpdate()
    {
        if (Input.GetKey("a"))
        {
            rb.AddForce(-Camdirect.transform.right * muti * Time.deltaTime);
        }
        if (Input.GetKey("d"))
        {
            rb.AddForce(Camdirect.transform.right * muti* Time.deltaTime);
        }
        if (Input.GetKey("w"))
        {
            rb.AddForce(Camdirect.transform.forward * muti * Time.deltaTime);
        }
        if (Input.GetKey("s"))
        {
            rb.AddForce(-Camdirect.transform.forward * muti * Time.deltaTime);
        }
        if (jump)
        {
            jump = false;
            // Applied once per press, then the flag is cleared.
            rb.AddForce(0, 100, 0);
        }
    }
}
