/*
 * Drives a four-wheel vehicle by setting each WheelCollider's motor torque every physics step from
 * the movement axes. Q and E override all four wheels to spin in place. Steering angles are fixed
 * once at Start from each wheel's steering value, and holding J turns the body directly by the
 * mouse's horizontal motion.
 */
using UnityEngine;

public class controller : MonoBehaviour
{
    public WheelInfo FL_wheel;
    public WheelInfo FR_wheel;
    public WheelInfo RL_wheel;
    public WheelInfo RR_wheel;
    public float maxMotorTorque;
    public float maxSteeringAngle;
    float yaw = 0.0f;
    public float speedH = 2.0f;
    public float speedv = 2.0f;

    public void Start()
    {
        FL_wheel.wheel.steerAngle = FL_wheel.steering;
        FR_wheel.wheel.steerAngle = FR_wheel.steering;
        RL_wheel.wheel.steerAngle = RL_wheel.steering;
        RR_wheel.wheel.steerAngle = RR_wheel.steering;
    }

    public void FixedUpdate()
    {
        float Vertical = maxMotorTorque * Input.GetAxis("Vertical");
        float Horizontal = maxMotorTorque * Input.GetAxis("Horizontal");
        // FL and RR get the sum and FR and RL get the difference. With max 100, vertical 1 and
        // horizontal 0.5, FL and RR get 150 and FR and RL get 50.
        FL_wheel.wheel.motorTorque = Vertical + Horizontal;
        FR_wheel.wheel.motorTorque = Vertical - Horizontal;
        RL_wheel.wheel.motorTorque = Vertical - Horizontal;
        RR_wheel.wheel.motorTorque = Vertical + Horizontal;
        // Q and E replace the axis values; if both are held, E wins because it is applied last.
        if (Input.GetKey("q"))
        {
            FL_wheel.wheel.motorTorque = -maxMotorTorque;
            FR_wheel.wheel.motorTorque = maxMotorTorque;
            RL_wheel.wheel.motorTorque = -maxMotorTorque;
            RR_wheel.wheel.motorTorque = maxMotorTorque;
        }
        if (Input.GetKey("e"))
        {
            FL_wheel.wheel.motorTorque = maxMotorTorque;
            FR_wheel.wheel.motorTorque = -maxMotorTorque;
            RL_wheel.wheel.motorTorque = maxMotorTorque;
            RR_wheel.wheel.motorTorque = -maxMotorTorque;
        }
        if (Input.GetKey("j"))
        {
            yaw += speedH * Input.GetAxis("Mouse X");
            transform.eulerAngles = new Vector3(0.0f, yaw, 0.0f);
        }
    }
}

/// <summary>
/// Serializable so that each wheel's collider and steering angle can be set in the Inspector.
/// </summary>
[System.Serializable]
public class WheelInfo
{
    public WheelCollider wheel;
    public float steering;
}
