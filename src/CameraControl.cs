/*
 * Turns mouse movement into first-person looking: horizontal movement yaws the whole player,
 * vertical movement pitches the child camera rig, and a smoothed roll leans the rig into turns and
 * strafing.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    private GameObject rig;
    private new Camera camera;

    private float xSensitivity = 5;
    private float ySensitivity = 5;
    private bool xInvert;
    private bool yInvert;


    private float xRot;
    private float yRot;
    private float zRot;

    private void Awake()
    {
        rig = transform.Find("Camera Rig").gameObject;
        camera = transform.Find("Camera Rig/Camera").GetComponent<Camera>();
    }

    private void Start()
    {
        EnableCursor(false);
    }

    private void Update()
    {
        transform.Rotate(Vector3.up, Input.GetAxis("Mouse X") * xSensitivity * (xInvert ? -1 : 1));

        xRot -= Input.GetAxis("Mouse Y") * ySensitivity * (yInvert ? -1 : 1);
        // Pitch accumulates and is clamped so the view stops at straight up or down.
        xRot = Mathf.Clamp(xRot, -90, 90);

        // Each frame roll moves 5% toward its target, so a mouse X of 1 gives a target of 20 and
        // the first frame moves roll from 0 to 1.
        zRot = Mathf.Lerp(zRot, Input.GetAxis("Mouse X") * (xInvert ? -1 : 1) * 20 + Input.GetAxis("Horizontal") * (yInvert ? -1 : 1) * 3, 0.05f);

        rig.transform.localEulerAngles = new Vector3(xRot, 0, -zRot);
    }

    public void EnableCursor(bool _enabled)
    {
        Cursor.lockState = _enabled ? CursorLockMode.None : CursorLockMode.Locked;
        Cursor.visible = _enabled;
    }
}
