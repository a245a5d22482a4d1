/*
 * A camera path point that carries a tilt value, defaulting to 60.
 */
using UnityEngine;

public class CameraPathTilt : CameraPathPoint
{
    public float tilt = 60;
}
