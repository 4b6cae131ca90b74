// Stand-in for the BitBenderGames touch-camera asset: only the static flag the game sets.
using UnityEngine;

namespace BitBenderGames
{
    public class MobileTouchCamera : MonoBehaviour
    {
        public static bool checkCamFollow;
    }
}
