/*
 * Product id and quantity pair, used for Order.nguyenLieus and SanPham.nguyenlieu entries.
 */
using UnityEngine;

[System.Serializable]
public class NguyenLieu
{
    public int idsanpham, soluong;

    public NguyenLieu(int idsp, int sl)
    {
        this.idsanpham = idsp;
        this.soluong = sl;
    }
}
