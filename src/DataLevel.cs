using UnityEngine;

/// <summary>
/// The level rewards, indexed by level.
/// </summary>
public class DataLevel : ScriptableObject
{
    public ItemLevel[] data;
}

/// <summary>
/// Serializable so a list of these can be edited in the Inspector. An item reward (iconVP, countVP
/// of product idVP) takes the place of the gold; icons are the shop items the level unlocks.
/// </summary>
[System.Serializable]
public class ItemLevel
{
    public Sprite iconVP;
    public int countVP, idVP, gold, gem;
    public Sprite[] icons;
    public bool checkShop;
}
