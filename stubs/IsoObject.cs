// Stand-in for the ISO asset's IsoObject: a MonoBehaviour whose RotateX the game overrides.
using UnityEngine;

namespace ISO
{
    public class IsoObject : MonoBehaviour
    {
        public virtual void RotateX(bool value) { }
    }
}
