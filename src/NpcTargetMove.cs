/*
 * Only holds public NPC fields: two flags, target bounds, sobuoc and a cell x, y.
 */
using UnityEngine;

public class NpcTargetMove : MonoBehaviour {

    public bool checkvitri, checkmoveNpc;

    public int targetMinX, targetMaxX, targetMinY, targetMaxY, sobuoc;

    public int x, y;
}
