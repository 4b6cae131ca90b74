/*
 * After the base flip, the object turns 180 degrees about Y when value is true; otherwise its
 * local rotation is reset to zero.
 */
using UnityEngine;
public class MyIsoObject : ISO.IsoObject
{
    public override void RotateX(bool value)
    {
        base.RotateX(value);
        var rotateY = value ? new Vector3(0, 180, 0) : Vector3.zero;
        this.transform.localEulerAngles = rotateY;
    }
}
