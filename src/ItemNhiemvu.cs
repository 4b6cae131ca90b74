/*
 * Serializable quest entry: names in two languages, an icon, and building, harvest and cell
 * targets with counts.
 */
using UnityEngine;

[System.Serializable]
public class ItemNhiemvu
{
    public string nameV, nameE;
    public Sprite icon;
    public string tagBuilding;
    public int countBuilding;
    public int idThuhoach;
    public int countThuhoach;
    public int idCell;
    public int countCell;
}
