using UnityEngine;

/// <summary>
/// The shop table in tab order: crop plots, trees, factories, animals, decorations.
/// </summary>
public class DataShop : ScriptableObject
{
    public ItemShop[] data;
}

/// <summary>
/// Serializable so a list of these can be edited in the Inspector. levelUnlock gates the first
/// copy and levelUnlock2 the further copies.
/// </summary>
[System.Serializable]
public class ItemShop
{
    public GameObject obj;
    public string nameV;
    public string nameE;
    public int giamua, levelUnlock, levelUnlock2;
    public Sprite icon, icon_lock;
}
