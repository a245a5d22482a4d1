// Plain stand-in for the engine's standard assets: the player's look controller. The player cannot
// look around here, so it only keeps the two sensitivities that it is given.
using UnityEngine;

namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : MonoBehaviour
    {
        public float sensitivityX, sensitivityY;

        public void setSensitivity(float x, float y)
        {
            sensitivityX = x;
            sensitivityY = y;
        }
    }
}
