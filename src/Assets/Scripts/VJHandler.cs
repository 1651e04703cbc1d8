using UnityEngine;

public class VJHandler : MonoBehaviour
{
    public float radius; // how far from the joystick the pointer still counts
    public Vector3 InputDirection;

    // Update is called once per frame
    void Update()
    {
        InputDirection = Vector3.zero;

        if (PlayerPrefs.GetString("cloudinput") == "Tilt")
        {
            //tilt the phone to move the cloud
            InputDirection = new Vector3(Input.acceleration.x, Input.acceleration.y, 0);
        }
        else if (Input.GetKey(KeyCode.Mouse0))
        {
            //the screen is held on the joystick
            Vector3 offset = Input.mousePosition - transform.position;
            offset.z = 0;
            if (offset.magnitude <= radius)
            {
                InputDirection = offset / radius;
            }
        }

        if (InputDirection.magnitude > 1)
        {
            InputDirection = InputDirection.normalized;
        }
    }
}
