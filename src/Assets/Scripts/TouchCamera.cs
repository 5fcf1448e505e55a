/*
 * Moves the camera with a mouse drag, in the mode set by SetTouchMode. On each frame that the
 * camera is unlocked and the left button is held, it reads the Mouse X and Mouse Y deltas and gets
 * flat right and forward vectors from the current yaw. Pan shifts the camera against the drag,
 * rotate orbits it around the pivot on the vertical axis, and zoom moves it along the forward
 * vector. Awake records the starting pose, and Reset returns to it.
 */
using System;
using UnityEngine;

public class TouchCamera : MonoBehaviour {

    public enum TouchMode { PAN, ROTATE, ZOOM }

    public Vector3 pivot;
    public float panSpeed = 0.01f;
    public float rotateSpeed = 0.5f;
    public float zoomSpeed = 0.02f;

    private TouchMode touchMode = TouchMode.PAN;
    private bool locked;
    private Vector3 startPosition;
    private Vector3 startRotation;

    void Awake() {
        startPosition = transform.position;
        startRotation = transform.eulerAngles;
    }

    // Drag to pan, orbit around the pivot or zoom, by the touch mode
    void Update() {
        if (locked || !Input.GetMouseButton(0)) {
            return;
        }
        float dx = Input.GetAxis("Mouse X");
        float dy = Input.GetAxis("Mouse Y");
        float yaw = transform.eulerAngles.y * (float)Math.PI / 180f;
        Vector3 right = new Vector3((float)Math.Cos(yaw), 0, -(float)Math.Sin(yaw));
        Vector3 forward = new Vector3((float)Math.Sin(yaw), 0, (float)Math.Cos(yaw));

        switch (touchMode) {
            case TouchMode.PAN:
                transform.position = transform.position - right * (dx * panSpeed) + Vector3.down * (dy * panSpeed);
                break;
            case TouchMode.ROTATE:
                float angle = dx * rotateSpeed * (float)Math.PI / 180f;
                Vector3 offset = transform.position - pivot;
                // This rotates the offset about the vertical axis by the angle. Example: pivot
                // (0,1,0), camera (0,1.5,-3), dx 180, rotateSpeed 0.5 gives 90°, which moves the
                // camera to (-3,1.5,0). The next line then adds the same 90° to the yaw, so the
                // camera keeps facing the pivot.
                transform.position = pivot + new Vector3(offset.x * (float)Math.Cos(angle) + offset.z * (float)Math.Sin(angle), offset.y, offset.z * (float)Math.Cos(angle) - offset.x * (float)Math.Sin(angle));
                transform.eulerAngles = transform.eulerAngles + new Vector3(0, dx * rotateSpeed, 0);
                break;
            case TouchMode.ZOOM:
                transform.position = transform.position + forward * (dy * zoomSpeed);
                break;
        }
    }

    public void Reset() {
        transform.position = startPosition;
        transform.eulerAngles = startRotation;
    }

    public void SetPosition(Vector3 position) {
        transform.position = position;
    }

    public void LockCamera() {
        locked = true;
    }

    public void UnlockCamera() {
        locked = false;
    }

    public void SetTouchMode(TouchMode mode) {
        touchMode = mode;
    }
}
