/*
 * Converts grid node indices into 2D local positions on a diamond layout. Each index is scaled by
 * cellSize, the difference of the two axes gives the horizontal value and their sum times W_H_RATE
 * the vertical, then both are divided by 100.
 */
using UnityEngine;

public class Importal
{
    public static readonly float Y_CORRECT = Mathf.Cos(-0.5235988f) * Mathf.Sqrt(2);
    public static readonly int cellSize = 45;
    public static readonly float W_H_RATE = 0.58f;

    public static Vector2 NodeToLocalPos(int nodeX, int nodeZ)
    {
        float x = nodeX * cellSize;
        float y = 0;
        float z = nodeZ * cellSize;

        // Example: node (1,0) gives x=45, z=0, so i=45, j=26.1, returning (0.45, 0.261).
        float i = x - z;
        float j = y * Y_CORRECT + (x + z) * W_H_RATE;

        return new Vector2(i * 0.01f, j * 0.01f);
    }

    public static Vector2 NodeToCenterLocalPos(int nodeX, int nodeZ)
    {

        // Adding 0.5 targets the middle of the cell. Node (1,0) gives (0.45, 0.522).
        float x = (nodeX + 0.5f) * cellSize;
        float y = 0;
        float z = (nodeZ + 0.5f) * cellSize;

        float i = x - z;
        float j = y * Y_CORRECT + (x + z) * W_H_RATE;

        return new Vector2(i * 0.01f, j * 0.01f);
    }
}
