/*
 * Moves a character cell by cell at random on the isometric grid held by GameManager. Start copies
 * the grid size, cell size, height ratio and occupancy array, then drops the character on a random
 * cell that is not 1. Update has two phases. When checkvitri is set, it picks a random in-range
 * neighbour holding 0 and shows the sprite facing that way. When checkmove is set, it walks to
 * that cell's centre and hands back to the first phase on arrival.
 */
using DG.Tweening;
using UnityEngine;

public class Nhanvatcontroll : MonoBehaviour {

    [SerializeField] GameObject nhanvat;
    public bool checkvitri, checkmove;
    public float speed;
    int x, y;
    /// <summary>
    /// Holds the same array object as GameManager, so changes made there show here. A 1 blocks
    /// placement, and a step needs exactly 0.
    /// </summary>
    public int[,] myArray;

    int dem;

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

        
        // Integer Random.Range excludes its upper bound, so the start cell comes from 0..4 on both
        // axes and is redrawn while it holds 1.
        x = Random.Range(0, 5);
        y = Random.Range(0, 5);

        while (myArray[x,y] == 1)
        {
            x = Random.Range(0, 5);
            y = Random.Range(0, 5);
        }

        // Places the character on the centre of the drawn cell.
        nhanvat.transform.position = transform.TransformPoint(NodeToCenterLocalPos(x, y, 0));

        Debug.Log("nhanvat = " + transform.TransformPoint(NodeToCenterLocalPos(x, y, 0)));
    }
	
	void Update ()
    {
        if(checkvitri)
        {
            dem = Random.Range(0, 4);
            // 0 is +x, 1 is -x, 2 is +z, 3 is -z. If the chosen neighbour is out of range or not
            // 0, checkvitri stays set and another direction is drawn next frame.
            switch (dem)
            {
                case 0:
                    // A step that would leave the grid is not taken.
                    if(x + 1 < sizeX && myArray[x+1,y] == 0)
                    {
                        x = x + 1;
                        checkvitri = false;
                        // Only the sprite for the move direction keeps a visible scale and the
                        // rest shrink to zero; the two z directions use a negative x scale to
                        // mirror their sprite.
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
                    if (y + 1 < sizeZ && myArray[x, y + 1] == 0)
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

        if(checkmove)
        {
            // The arrival test runs before the move, so the flag swap lands on the frame after the
            // character arrives. Nothing in this class sets checkmove again, so a later walk needs
            // it set from outside.
            if(Vector3.Distance(nhanvat.transform.position, transform.TransformPoint(NodeToCenterLocalPos(x, y, 0))) == 0)
            {
                checkmove = false;
                checkvitri = true;
            }
            nhanvat.transform.position = Vector3.MoveTowards(nhanvat.transform.position, transform.TransformPoint(NodeToCenterLocalPos(x, y, 0)), speed * Time.deltaTime);
        }
    }

    void setAnim(string anim)
    {
        for (int i = 0; i < transform.childCount - 1; i++)
        {
            transform.GetChild(i).GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = anim;
        }
    }

    /// <summary>
    /// Projects a cell corner: localX = (nodeX - nodeZ) * cellSize and localY = (nodeX + nodeZ) *
    /// cellSize * W_H_RATE, both times 0.01. With cellSize 100 and W_H_RATE 0.5, node (2,1) gives
    /// (1, 1.5, z).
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
        // Undoes the projection after removing the 0.01 scale: z = (localY - localX * W_H_RATE) /
        // (2 * W_H_RATE) and x = localX + z. With cellSize 100 and W_H_RATE 0.5, local (1, 2)
        // gives fixedZ 150, plusX 250 and node (2, 1).
        var fixedZ = Mathf.RoundToInt((z - x * W_H_RATE) / (2 * W_H_RATE));
        var plusX = Mathf.RoundToInt((x + fixedZ));

        // plusX / cellSize is integer division and truncates toward zero before FloorToInt sees
        // it.
        var nodeX = Mathf.FloorToInt(plusX / cellSize);
        var nodeZ = Mathf.FloorToInt(fixedZ / cellSize);
        return new Vector3(nodeX, nodeZ, target.z);
    }

    public Vector3 NodeToCenterLocalPos(float nodeX, float nodeZ, float z)
    {
        // cellSize / 2 is integer division, so a cellSize of 101 adds 50. The z argument is
        // dropped, and the Vector2 converts to a Vector3 with z 0. Node (2,1) with cellSize 100
        // and W_H_RATE 0.5 gives (1, 2, 0).
        var x = nodeX * cellSize + cellSize / 2;
        var y = 0;
        var z_ = nodeZ * cellSize + cellSize / 2;
        var localX = x - z_;
        var localY = y * Y_CORRECT + (x + z_) * W_H_RATE;

        return new Vector2(localX * 0.01f, localY * 0.01f);
    }
}
