/*
 * Serializable product definition: two-language names, numeric fields, normal and locked icons,
 * crop sprites and NguyenLieu inputs.
 */
using UnityEngine;

[System.Serializable]
public class SanPham
{
    public string nameV;
    public string nameE;
    public int levelUnlock, timept, giaban, kcpt;
    public Sprite icon, icon_lock;
    public Caytrong caytrong;
    public NguyenLieu[] nguyenlieu;
}
