/*
 * Builds a PathGrid of spanX by spanZ cells, all with the same inspector walkable flag, computes
 * its links and wraps it in an Astar search. UnlockMap makes every cell walkable and moves the
 * Maps object to z = -10.
 */
using LORDABEX;
using UnityEngine;

public class PathfindingMaps : MonoBehaviour
{
    public PathGrid gridData;
    public Astar astar;
    public int spanX = 20;
    public int spanZ = 20;
    [SerializeField]
	private bool b_walkable;
    [SerializeField]
    private GameObject Maps;
    [HideInInspector]
    public GameManager MnMaps;

    public void InitStart()
    {
        gridData = new PathGrid(spanX, spanZ, b_walkable);
        gridData.CalculateLinks(0);
        astar = new Astar(gridData);
    }
    public void InitData(){
        gridData = new PathGrid(spanX, spanZ, b_walkable);
        gridData.CalculateLinks(0);
        astar = new Astar(gridData);
    }
    public void UnlockMap()
    {
        // Keeping the flag true means a later InitData call also builds a walkable grid.
        b_walkable = true;
        gridData.SetWalkable_all(b_walkable);
        // Transform.position returns a copy of the struct, so the changed vector has to be
        // assigned back.
        Vector3 position = Maps.transform.position;
        position.z = -10;
        Maps.transform.position = position;
    }
    void ActionMap(){
        Maps.SetActive(true);
    }
}
