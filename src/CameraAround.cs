/*
 * Orbits the camera about the vertical axis around a target. One-finger drags drive it when
 * canMoveCamera is set, and a slow automatic spin drives it otherwise. The field of view narrows
 * toward 50 during drags and widens back toward 60 afterwards.
 */
using UnityEngine;

public class CameraAround : MonoBehaviour
{
    public Transform target;
    public float speed = 5f;
    public bool canMoveCamera;
    float x, y;

    void Update()
    {
        if (Input.touchCount > 0
       && Input.touchCount == 1 && canMoveCamera)
        {
            Touch touch = Input.GetTouch(0);

            // Handle finger movements based on touch phase.
            switch (touch.phase)
            {
                case TouchPhase.Moved:
                    if (!float.IsNaN(x))
                    {
                        // The drag is clamped to ±2 before scaling, so with speed 5 the per-frame
                        // turn eases toward at most 10 degrees.
                        x = Mathf.Lerp(x, Mathf.Clamp(touch.deltaPosition.x, -2, 2) * speed, Time.deltaTime * 5);
                    }
                    Camera.main.fieldOfView = Mathf.Clamp(Camera.main.fieldOfView, 50, 60);
                    Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, 50, Time.deltaTime * 3);
                    break;
            }
        }
        else
        {
            if (!float.IsNaN(x))
            {
                // With no drag, x eases toward speed*deltaTime, about 0.08 degrees per frame at 60
                // fps with speed 5.
                x = Mathf.Lerp(x, (speed * Time.deltaTime), Time.deltaTime * 5);
            }
            Camera.main.fieldOfView = Mathf.Lerp(Camera.main.fieldOfView, 60, Time.deltaTime * 3);
        }
        if (!float.IsNaN(x))
        {
            transform.RotateAround(target.position, Vector3.up, x);
        }
    }
    public void canMoveOn()
    {
        canMoveCamera = true;
    }
    public void canMoveOff()
    {
        canMoveCamera = false;
    }
}
