/*
 * Serializable order of gold and exp rewards plus the NguyenLieu list it asks for. The constructor
 * keeps the given list itself, not a copy.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Order
{
    public int gold, exp;
    public List<NguyenLieu> nguyenLieus;

    public Order(int gold,int exp, List<NguyenLieu> nguyenLieus)
    {
        this.gold = gold;
        this.exp = exp;
        this.nguyenLieus = nguyenLieus;
    }
}
