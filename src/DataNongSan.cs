using UnityEngine;

/// <summary>
/// The product table, indexed by product id: 0-14 farm goods (crops, tree fruits, animal goods),
/// 15-48 factory goods in runs per factory, 49-51 the reward items.
/// </summary>
public class DataNongSan : ScriptableObject
{
    public SanPham[] data;
}
