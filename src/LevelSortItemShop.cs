/*
 * Pairs a shop id with the level at which it unlocks.
 */
using UnityEngine;

public class LevelSortItemShop : MonoBehaviour
{
    public int idShop;

    public int levelUnlock;
}
