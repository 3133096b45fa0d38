/*
 * Makes this object follow the transform that was its parent at start. Position is copied exactly
 * in each LateUpdate, while rotation is slerped toward the target's orientation, so turning lags
 * slightly behind. SwitchTarget moves the following to another named object and lowers the
 * rotation rate.
 */
using UnityEngine;

public class SmoothFlow : MonoBehaviour {
    Transform target;
    public float PosSpeed = 5f;
    public float RotSpeed = 5f;
    float LookAtDistance = 500f;
    
    //ROTATION
    public float sensitivityX = 10F;
    public float sensitivityY = 10F;
    
    public float minimumY = -90F;
    public float maximumY = 90F;
    
    private float rotationY;
    private float rotationX;
    Rect ScreenRect = new Rect(0, 0, Screen.width, Screen.height);

    void Start()
    {
        // The parent is captured and then detached, so the hierarchy no longer forces the rotation
        // and it can be smoothed.
        target = transform.parent;
        transform.parent = null;
    }

    /// <summary>
    /// LateUpdate runs after Update, so the target has already moved this frame.
    /// </summary>
    void LateUpdate()
    {
        SmoothFollow(target);
    }

    void SmoothFollow(Transform body)
    {
       transform.position = body.transform.position;
       // A point 500 units ahead along the target's forward axis; used with the target's up
       // vector, it rebuilds the target's facing.
       Vector3 curLookAt = body.transform.TransformPoint(0, 0, LookAtDistance);
       Quaternion newRotation = Quaternion.LookRotation(curLookAt - transform.position, body.transform.up);
       // Fraction of the remaining angle covered per frame: with RotSpeed 5 at 60 fps it is about
       // 0.083.
       transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, Time.deltaTime * RotSpeed);
    }

    void SmoothMouseMove(Transform body) {

        if (ScreenRect.Contains(Input.mousePosition))
        {

            rotationX = body.localEulerAngles.y + Input.GetAxis("Mouse X") * sensitivityX;

            rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
            // Pitch is accumulated and clamped to [minimumY, maximumY], while yaw is read back
            // from the body on each call.
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

            body.localEulerAngles = new Vector3(-rotationY, rotationX, 0);

        }


    }

   
    public void SwitchTarget(string point) {
        // Find needs an active object with exactly this name, and the lower speeds make the camera
        // catch up more slowly.
        target = GameObject.Find(point).transform;
        RotSpeed = 3;
        PosSpeed = 3;
    }
}
