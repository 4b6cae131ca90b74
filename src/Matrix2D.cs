/*
 * A mutable 2D affine matrix made of a, b, c, d and the translation tx, ty. Every operation
 * changes this instance in place and returns it, so calls can be chained and their order sets the
 * combined transform.
 */
using UnityEngine;

public class Matrix2D
{
    public float a = 1;
    public float b = 0;
    public float c = 0;
    public float d = 1;
    public float tx = 0;
    public float ty = 0;

    public Matrix2D Rotate(float angle)
    {
        float a1 = Mathf.Cos(angle);
        float c1 = Mathf.Sin(angle);

        // The old a, c and tx are kept because those fields are overwritten before the lines for
        // b, d and ty read them.
        float a = this.a;
        float ca = this.c;
        float tx = this.tx;

        this.a = a * a1 - this.b * c1;
        this.b = a * c1 + this.b * a1;

        this.c = ca * a1 - d * c1;
        this.d = ca * c1 + this.d * a1;

        this.tx = tx * a1 - this.ty * c1;
        this.ty = tx * c1 + this.ty * a1;

        return this;

    }

    public Matrix2D Scale(float x, float y)
    {
        // x scales a, c and tx, and y scales b, d and ty. Scale(2,3) on the identity gives a=2,
        // d=3.
        this.a *= x;
        this.b *= y;
        this.c *= x;
        this.d *= y;
        this.tx *= x;
        this.ty *= y;

        return this;
    }

    public Matrix2D Translate(float txx, float tyy)
    {
        this.tx += txx;
        this.ty += tyy;

        return this;
    }

    public Matrix2D Identity()
    {
        this.a = 1;
        this.d = 1;

        this.b = 0;
        this.c = 0;

        this.tx = 0;
        this.ty = 0;

        return this;
    }
}
