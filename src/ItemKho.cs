/*
 * Component that attaches a product id, idsp, to a scene object.
 */
using UnityEngine;

public class ItemKho : MonoBehaviour
{
    public int idsp;
}
