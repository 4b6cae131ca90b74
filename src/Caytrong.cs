/*
 * Serializable holder for a crop's three sprites, gd1 to gd3, carried by SanPham.caytrong.
 */
using UnityEngine;

[System.Serializable]
public class Caytrong
{
    public Sprite gd1, gd2, gd3;
}
