/*
 * Each frame turns the object so its z axis points back along the main camera's view line, keeping
 * it flat toward the screen, with a chosen camera axis as its up.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
    public enum Axis { up, down, left, right, forward, back };

    private Camera referenceCamera;
    public bool reverseFace = false;
    public Axis axis = Axis.up;

    // return the axis in world space
    public Vector3 GetAxis(Axis refAxis)
    {
        switch (refAxis)
        {
            case Axis.down:
                return Vector3.down;
            case Axis.forward:
                return Vector3.forward;
            case Axis.back:
                return Vector3.back;
            case Axis.left:
                return Vector3.left;
            case Axis.right:
                return Vector3.right;
        }
        return Vector3.up;
    }

    void Awake()
    {
        if (!referenceCamera)
            referenceCamera = Camera.main;
    }

    void Update()
    {
        // rotation that point the z-axis forward, and the y-axis to face the camera
        Vector3 targetPos = transform.position + referenceCamera.transform.rotation * (reverseFace ? Vector3.forward : Vector3.back);
        Vector3 targetOrientation = referenceCamera.transform.rotation * GetAxis(axis);
        transform.LookAt(targetPos, targetOrientation);
    }

}
