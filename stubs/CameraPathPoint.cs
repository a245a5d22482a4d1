// Plain stand-in for the camera path package: a point of the intro's camera path, holding nothing.
using UnityEngine;

public class CameraPathPoint : MonoBehaviour
{
}
