/*
 * Exposes the grid size along X and Z, set in the Unity inspector, through read-only accessor
 * methods.
 */
using UnityEngine;
using DG.Tweening;

public class PathGridMaps : MonoBehaviour
{
    [SerializeField]
    private int m_spanX;
    [SerializeField]
    private int m_spanZ;

    public int spanX()
    {
        return m_spanX;
    }
    public int spanZ()
    {
        return m_spanZ;
    }
}
