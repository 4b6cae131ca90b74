/*
 * Wanders this GameObject between grid cells, using GameManager's grid data and its cell-centre
 * projection. Start caches the grid values, rolls a cell and launches a coroutine that turns both
 * phases on and rerolls the cell every four seconds. Update picks a free neighbour while
 * checkvitri is set and walks toward the current cell's centre while checkmove is set. Arrival
 * never clears checkmove, so the object keeps stepping from cell to cell.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Nhanvatdichuyen : MonoBehaviour {

    bool checkvitri, checkmove;

    GameObject nhanvat;
    int x, y;

    public float speed;
    public int[,] myArray;

    [SerializeField] GameObject objText;

    int dem;

    float m_touchTime;
    Vector3 m_touchPos;

    [Header("info note")]
    [SerializeField] private Color gizmosColor;
    private int sizeX;
    private int sizeZ;

    [SerializeField]
    private bool showGrid;

    private int cellSize;
    private float W_H_RATE;
    private float Y_CORRECT = Mathf.Cos(-Mathf.PI / 6) * Mathf.Sqrt(2);

    void Start () {
        sizeX = GameManager.instance.sizeX;
        sizeZ = GameManager.instance.sizeZ;
        cellSize = GameManager.instance.cellSize;
        W_H_RATE = GameManager.instance.W_H_RATE;

        myArray = GameManager.instance.myArray;
        Debug.Log("myArray = " + myArray.Length);

        // The rolled cell is not applied to the position; the object walks to it from wherever it
        // stands.
        x = Random.Range(0, 5);
        y = Random.Range(0, 5);

        while (myArray[x, y] == 1)
        {
            x = Random.Range(0, 5);
            y = Random.Range(0, 5);
        }


        // The direction sprites scaled in Update are this object's own children 0 to 3.
        nhanvat = gameObject;

        StartCoroutine(delaydichuyen());
    }

    IEnumerator delaydichuyen()
    {
        // Both phases start on, so the first Update of a cycle steps from the rolled cell to a
        // random neighbour before walking.
        checkmove = true;
        checkvitri = true;
        yield return new WaitForSeconds(4);
        // These false values never last a frame. The StartCoroutine below runs the new instance up
        // to its wait in the same call, and that sets both flags true again.
        checkmove = false;
        checkvitri = false;
        x = Random.Range(0, 5);
        y = Random.Range(0, 5);
        while (myArray[x, y] == 1)
        {
            // Redraws after the first roll come from 1..4, not 0..4.
            x = Random.Range(1, 5);
            y = Random.Range(1, 5);
        }
        StartCoroutine(delaydichuyen());
    }

    void Update()
    {
        if (checkvitri)
        {
            // 0 is +x, 1 is -x, 2 is +z, 3 is -z; a blocked pick leaves checkvitri set and retries
            // next frame.
            dem = Random.Range(0, 4);
            switch (dem)
            {
                case 0:
                    if (myArray[x + 1, y] == 0)
                    {
                        x = x + 1;
                        checkvitri = false;
                        nhanvat.transform.GetChild(0).transform.localScale = new Vector3(0.003f, 0.003f, 0.003f);
                        nhanvat.transform.GetChild(1).transform.localScale = Vector3.zero;
                        nhanvat.transform.GetChild(2).transform.localScale = Vector3.zero;
                        nhanvat.transform.GetChild(3).transform.localScale = Vector3.zero;
                    }
                    break;
                case 1:
                    if (x > 0 && myArray[x - 1, y] == 0)
                    {
                        x = x - 1;
                        checkvitri = false;
                        nhanvat.transform.GetChild(0).transform.localScale = Vector3.zero;
                        nhanvat.transform.GetChild(1).transform.localScale = new Vector3(0.003f, 0.003f, 0.003f);
                        nhanvat.transform.GetChild(2).transform.localScale = Vector3.zero;
                        nhanvat.transform.GetChild(3).transform.localScale = Vector3.zero;
                    }
                    break;
                case 2:
                    if (myArray[x, y + 1] == 0)
                    {
                        y = y + 1;
                        checkvitri = false;
                        nhanvat.transform.GetChild(0).transform.localScale = Vector3.zero;
                        nhanvat.transform.GetChild(1).transform.localScale = Vector3.zero;
                        nhanvat.transform.GetChild(2).transform.localScale = Vector3.zero;
                        nhanvat.transform.GetChild(3).transform.localScale = new Vector3(-0.003f, 0.003f, 0.003f);
                    }
                    break;
                case 3:
                    if (y > 0 && myArray[x, y - 1] == 0)
                    {
                        y = y - 1;
                        checkvitri = false;
                        nhanvat.transform.GetChild(0).transform.localScale = Vector3.zero;
                        nhanvat.transform.GetChild(1).transform.localScale = Vector3.zero;
                        nhanvat.transform.GetChild(2).transform.localScale = new Vector3(-0.003f, 0.003f, 0.003f);
                        nhanvat.transform.GetChild(3).transform.localScale = Vector3.zero;
                    }
                    break;
            }
        }

        if (checkmove)
        {
            // Distance is measured against GameManager's projection and transform, not this
            // class's helpers. On arrival checkvitri is set again while checkmove stays on, so the
            // next step is chosen and walked at once.
            if (Vector3.Distance(nhanvat.transform.position, GameManager.instance.transform.TransformPoint(GameManager.instance.NodeToCenterLocalPos(x, y, 0))) == 0)
            {
                checkvitri = true;
            }
            nhanvat.transform.position = Vector3.MoveTowards(nhanvat.transform.position,
                GameManager.instance.transform.TransformPoint(GameManager.instance.NodeToCenterLocalPos(x, y, 0)),
                speed * Time.deltaTime);
        }
    }

    /// <summary>
    /// With cellSize 100 and W_H_RATE 0.5, node (3,1) gives x 300 and z_ 100, which maps to (2, 2,
    /// z).
    /// </summary>
    public Vector3 NodeToLocalPos(int nodeX, int nodeZ, float z)
    {
        var x = nodeX * cellSize;
        var y = 0;
        var z_ = nodeZ * cellSize;
        var localX = x - z_;
        var localY = y * Y_CORRECT + (x + z_) * W_H_RATE;
        return new Vector3(localX * 0.01f, localY * 0.01f, z);
    }

    public Vector3 FindNodeInMaps(Vector3 target)
    {
        var pos = transform.InverseTransformPoint(target);
        var x = pos.x * 100;
        var z = pos.y * 100;
        // Solves the projection backwards through this object's transform. Local (2, 2) with
        // cellSize 100 and W_H_RATE 0.5 gives fixedZ 100, plusX 300 and node (3, 1); the integer
        // division truncates toward zero.
        var fixedZ = Mathf.RoundToInt((z - x * W_H_RATE) / (2 * W_H_RATE));
        var plusX = Mathf.RoundToInt((x + fixedZ));

        var nodeX = Mathf.FloorToInt(plusX / cellSize);
        var nodeZ = Mathf.FloorToInt(fixedZ / cellSize);
        return new Vector3(nodeX, nodeZ, target.z);
    }

    public Vector3 NodeToCenterLocalPos(float nodeX, float nodeZ, float z)
    {
        // The half-cell shift cancels in localX and raises localY by 2 * (cellSize / 2) * W_H_RATE
        // * 0.01, which is 0.5 for cellSize 100. The z argument is dropped, and the result has z
        // 0.
        var x = nodeX * cellSize + cellSize / 2;
        var y = 0;
        var z_ = nodeZ * cellSize + cellSize / 2;
        var localX = x - z_;
        var localY = y * Y_CORRECT + (x + z_) * W_H_RATE;

        return new Vector2(localX * 0.01f, localY * 0.01f);
    }
}
