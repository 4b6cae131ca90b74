/*
 * Drives one placeable building on an isometric grid: it loads and saves its position and facing
 * through PlayerPrefsController, marks the cells of its sizeX by sizeZ footprint in GameManager's
 * map, and lets the player pick it up and move it. A press held still for about 1.2 seconds enters
 * move mode through diChuyen and beginMove, which free the footprint cells. OnMouseDrag then
 * follows the pointer, and checkTrung tints the sprites red while any cell is taken or a lockmap
 * trigger is touched. ButtonYes claims the cells and saves, ButtonNo restores the earlier scale
 * and position, and both finish through endMove. A newly bought building (checkInstance) enters
 * move mode straight from Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

public class SmallHouse : MonoBehaviour {
	[SerializeField] private Color gizmosColor;
	public int sizeX;
	public int sizeZ;
	[SerializeField] private bool showGrid = false;
	[SerializeField] private int cellSize;
    /// <summary>
    /// Vertical step per unit of horizontal grid offset in the isometric projection. NodeToLocalPos
    /// and FindNodeInMaps stay inverse to each other only while both use this same value.
    /// </summary>
    [SerializeField] private float W_H_RATE;
    /// <summary>
    /// It only ever multiplies y, which both projection methods fix at 0, so it leaves their
    /// results unchanged.
    /// </summary>
    private float Y_CORRECT = Mathf.Cos(-30*Mathf.Deg2Rad)*Mathf.Sqrt(2);

    /// <summary>
    /// Handle of the running diChuyen coroutine, so that OnMouseUp can stop it before move mode
    /// begins.
    /// </summary>
    private Coroutine move;
    /// <summary>
    /// True while this building is being moved. It gates OnMouseDrag and keeps Start from claiming
    /// the footprint.
    /// </summary>
    public bool checkDiChuyen;
    public bool checkXayDung;
    public int idcongtrinh;
    [SerializeField] private GameObject phaoHoa;
    /// <summary>
    /// Facing taken from localScale.x. ButtonRotate keeps it equal to the scale after each flip,
    /// and ButtonYes saves it with the position.
    /// </summary>
    private float rotate = 1;
    /// <summary>
    /// Set for a building that has just been bought and not yet placed. It holds no grid cells
    /// until ButtonYes.
    /// </summary>
    public bool checkInstance;
    public EnumGame.LOAICAY loaiCay;
    private Vector3 posInstance;

    private Animator animHouse;
    /// <summary>
    /// False while checkTrung or a lockmap trigger has tinted the building red. ButtonYes refuses
    /// to place it then.
    /// </summary>
    private bool checkDatvat = true;
    /// <summary>
    /// Set when diChuyen sees a qualifying hold and cleared on mouse up. diChuyen enters move mode
    /// only if it is still set a second later.
    /// </summary>
    private bool checkMove;
    private float mouseTime;
    /// <summary>
    /// World position of the pointer at mouse down. OnMouseUp and diChuyen compare against it to
    /// tell a tap or a hold from a drag.
    /// </summary>
    private Vector3 vitricu;
    [Header("Va chạm lock map")]
    [SerializeField] private PolygonCollider2D boxPolClick;
    [SerializeField] private CircleCollider2D boxSx;
    [SerializeField] private PolygonCollider2D boxPoyVacham;
    /// <summary>
    /// True while overlapping a lockmap trigger, so that checkTrung does not clear the red tint.
    /// </summary>
    private bool checkVachamLockMap;
    /// <summary>
    /// Scale captured in beginMove and put back by ButtonNo.
    /// </summary>
    private Vector2 oldLocalscale;

    // Use this for initialization
    void Start () {
        // Only the three tags for which checkTagmove returns false (nhaorder, nhanongsan, nhakho)
        // load their saved position and facing here.
        if (!Util.checkTagmove(tag))
        {
            float rotateload = PlayerPrefsController.getRotate(tag, idcongtrinh);
            // A stored 0 means nothing was saved, so the multiplier of 1 leaves the scale as it
            // is.
            if (rotateload == 0)
            {
                rotateload = 1;
            }
            // On the first run the scene position is stored as the default. Later runs move the
            // object to the stored position.
            if (Util.checkFirstApp)
            {
                PlayerPrefsController.setVitri(tag, idcongtrinh, rotateload, transform.position.x, transform.position.y);
            }
            else
            {
                this.gameObject.transform.position = PlayerPrefsController.getVitri(tag, idcongtrinh);
            }
            // Multiplies the x scale by the stored facing: 1 keeps it as it is and -1 mirrors the
            // building.
            this.gameObject.transform.localScale = new Vector3(this.gameObject.transform.localScale.x * rotateload, this.gameObject.transform.localScale.y, this.gameObject.transform.localScale.z);
            if (tag == "nhaorder")
            {
                // Children under GetChild(0).GetChild(3) take the root's scale so they flip with
                // it, the same way ButtonRotate handles them.
                for (int i = 0; i < transform.GetChild(0).GetChild(3).childCount; i++)
                {
                    transform.GetChild(0).GetChild(3).GetChild(i).GetChild(0).localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
                }
            }
        }
        // The facing as loaded here or by GameController.loadDatamap, which ButtonYes saves.
        rotate = transform.localScale.x;
        this.gameObject.transform.position = GameManager.instance.posNew(this.gameObject.transform.position);
        animHouse = transform.GetChild(0).GetComponent<Animator>();
        // The collision polygon is needed only while moving, and _addRigidbody turns it back on.
        if (boxPoyVacham)
        {
            boxPoyVacham.enabled = false;
        }
        tatBoxClick(false);
        // A building already in place marks each of its sizeX × sizeZ footprint cells in
        // GameManager's map. A moving or newly bought building does not, so checkTrung never finds
        // its own cells taken.
        if (!checkDiChuyen && !checkInstance)
        {
            for (int x = 0; x < sizeX; x++)
            {
                for (int z = 0; z < sizeZ; z++)
                {
                    Vector2 posNode = transform.TransformPoint(NodeToLocalPos(x, z, transform.position.z));
                    GameManager.instance.SetArray(posNode);
                }
            }
        }

        // A new purchase needs the rigidbody for trigger callbacks and takes its id from
        // PlayerPrefsController. It goes straight into move mode and shows at once whether its
        // spot is free.
        if (checkInstance)
        {
            _addRigidbody();
            posInstance = this.transform.position;
            idcongtrinh = PlayerPrefsController.getBuilding(tag);
            checkMove = true;
            beginMove();
            checkTrung();
        }
    }
    public void OnMouseDown()
    {
        Util.mouseDown = true;
        // The press is ignored while a panel is open, while a purchase or move is in progress,
        // while getHuongdan is true, or while the pointer is over UI.
        if (!Util.showPanel && !Util.checkInstance && !Util.checkDiChuyen && !PlayerPrefsController.getHuongdan() && !EventSystem.current.IsPointerOverGameObject())
        {
            // The hold timer starts only if no building is moving. mouseTime and vitricu let
            // OnMouseUp and diChuyen tell a tap from a hold.
            if (!checkDiChuyen && !Util.checkDiChuyen) move = StartCoroutine(diChuyen());
            mouseTime = Time.time;
            vitricu = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }
    public void OnMouseUp()
    {
        GameController.instance.delayMouseDown();
        if (!Util.showPanel && !Util.checkInstance)
        {
            // A tap is a release within 0.2 world units of the press point and less than 0.2
            // seconds after it. It plays the click sound and animation.
            if (!EventSystem.current.IsPointerOverGameObject() && !checkDiChuyen && Vector3.Distance(vitricu, Camera.main.ScreenToWorldPoint(Input.mousePosition)) < 0.2f && Time.time - mouseTime < 0.2f)
            {
                SoundController.instance.playSoundMouseDown();
                if (animHouse != null)
                {
                    animHouse.SetTrigger("click");
                }
            }
            // Releasing cancels a pending long press: diChuyen is stopped before it can reach
            // beginMove.
            checkMove = false;
            if(move!=null) StopCoroutine(move);
            GameController.instance.destroyAnimMove();
        }
        // These two calls sit outside the checks above, so every release unlocks the camera and
        // restores the click colliders.
        GameManager.instance.UnlockCam();
        tatBoxClick(false);
    }
    public void OnMouseDrag()
    {
        // The building follows the pointer only in move mode. The camera stays locked and the
        // click colliders stay hidden for the whole drag.
        if (checkDiChuyen)
        {
            GameManager.instance.LockCam();
            tatBoxClick(true);
            _addRigidbody();
            Vector3 posOld = this.gameObject.transform.position;
            Vector3 posMouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            Vector3 posnew = GameManager.instance.posNew(posMouse);
            posnew.z = -25;
            this.gameObject.transform.position = posnew;
            // Overlap is checked again only when the position has actually changed.
            if (posnew != posOld)
            {
                checkTrung();
            }
        }
    }
    void OnDrawGizmos()
    {
        if (showGrid)
        {
            Gizmos.color = gizmosColor;
            // Draws sizeX + 1 lines along z and sizeZ + 1 lines along x. For example, a 2 × 3
            // footprint shows 3 and 4 lines around its 6 cells.
            for (int x = 0; x <= sizeX; x++)
            {
                Vector3 startLocal = NodeToLocalPos(x, 0,transform.position.z);
                Vector3 endLocal = NodeToLocalPos(x, sizeZ,transform.position.z);
                Gizmos.DrawLine(transform.TransformPoint(startLocal), transform.TransformPoint(endLocal));
            }
            for (int z = 0; z <= sizeZ; z++)
            {
                Vector3 startLocal = NodeToLocalPos(0, z,transform.position.z);
                Vector3 endLocal = NodeToLocalPos(sizeX, z,transform.position.z);
                Gizmos.DrawLine(transform.TransformPoint(startLocal), transform.TransformPoint(endLocal));
            }
        }
    }

    IEnumerator diChuyen()
    {
        // After 0.2 seconds, a pointer still within 0.2 world units of the press point counts as a
        // hold and shows the move marker.
        yield return new WaitForSeconds(0.2f);
        float vt = Vector3.Distance(vitricu, Camera.main.ScreenToWorldPoint(Input.mousePosition));
        if (vt < 0.2f && Time.time - mouseTime > 0.2f)
        {
            checkMove = true;
            GameController.instance.instanceAnimMove(transform.GetChild(0).position);
        }
        // If the press has not been released within another second, the footprint cells are freed
        // and move mode begins. OnMouseUp prevents this by stopping the coroutine and clearing
        // checkMove.
        yield return new WaitForSeconds(1f);
        if (checkMove)
        {
            for (int x = 0; x < sizeX; x++)
            {
                for (int z = 0; z < sizeZ; z++)
                {
                    Vector3 posNode = transform.TransformPoint(NodeToLocalPos(x, z, transform.position.z));
                    posNode.z = -1;
                    GameManager.instance.RemoveArray(posNode);
                }
            }
            beginMove();
        }
    }
    public void beginMove()
    {
        Debug.Log("beginMove");
        // Scale and position are saved first so that ButtonNo can restore them.
        oldLocalscale = transform.localScale;
        Util.posOld = this.gameObject.transform.position;
        if (animHouse != null)
        {
            animHouse.SetBool("move", true);
        }
        this.GetComponent<SetOder>().sortingLayer("move");
        GameController.instance.showCVObj(0, this.gameObject, EnumGame.LOAI.NULL);
        checkDiChuyen = true;
        // This static flag makes OnMouseDown on every SmallHouse ignore presses until endMove
        // clears it.
        Util.checkDiChuyen = true;
        GameManager.instance.LockCam();
        // For the odat tag, its four child colliders are turned off for the duration of the move.
        if (this.gameObject.tag == "odat")
        {
            tatboxOdat(true);
        }
    }
    /// <summary>
    /// Frees the footprint cells at the current position exactly as diChuyen does before beginMove.
    /// </summary>
    public void unlockArrayMap()
    {
        for (int x = 0; x < sizeX; x++)
        {
            for (int z = 0; z < sizeZ; z++)
            {
                Vector3 posNode = transform.TransformPoint(NodeToLocalPos(x, z, transform.position.z));
                posNode.z = -1;
                GameManager.instance.RemoveArray(posNode);
            }
        }
    }
    /// <summary>
    /// Undoes beginMove: it clears the local and static move flags, returns to the object sorting
    /// layer, re-enables the odat colliders, unlocks the camera and removes the rigidbody. It does
    /// not touch the grid, because ButtonYes and ButtonNo claim cells before calling it.
    /// </summary>
    public void endMove()
    {
        SoundController.instance._playSound(1);
        GameController.instance.destroyObjInstance();
        tatBoxClick(false);
        checkDiChuyen = false;
        checkMove = false;
        Util.checkDiChuyen = false;
        if (animHouse != null)
        {
            animHouse.SetBool("move", false);
        }
        this.GetComponent<SetOder>().sortingLayer("object");
        if (this.gameObject.tag == "odat")
        {
            tatboxOdat(false);
        }
        GameManager.instance.UnlockCam();
        _DestroyRigidbody();
    }
    /// <summary>
    /// Passing true disables, and false enables, the colliders on children 1 to 4 of the first
    /// child. All four children must exist and carry a PolygonCollider2D.
    /// </summary>
    public void tatboxOdat(bool check)
    {
        transform.GetChild(0).GetChild(1).GetComponent<PolygonCollider2D>().enabled = !check;
        transform.GetChild(0).GetChild(2).GetComponent<PolygonCollider2D>().enabled = !check;
        transform.GetChild(0).GetChild(3).GetComponent<PolygonCollider2D>().enabled = !check;
        transform.GetChild(0).GetChild(4).GetComponent<PolygonCollider2D>().enabled = !check;
    }
    /// <summary>
    /// Uses the same inverted flag for the click colliders: true hides them during a drag and false
    /// restores them.
    /// </summary>
    private void tatBoxClick(bool check)
    {
        if (boxPolClick)
        {
            boxPolClick.enabled = !check;
        }
        if (boxSx)
        {
            boxSx.enabled = !check;
        }
    }
    public void ButtonYes()
    {
        // Placement is allowed only when nothing has tinted the building red.
        if (checkDatvat)
        {
            GameController.instance.destroyObjInstance();
            // Claims every footprint cell at the new position before saving.
            for (int x = 0; x < sizeX; x++)
            {
                for (int z = 0; z < sizeZ; z++)
                {
                    Vector2 posNode = transform.TransformPoint(NodeToLocalPos(x, z, transform.position.z));
                    GameManager.instance.SetArray(posNode);
                }
            }
            this.GetComponent<SetOder>().reloadOrder();
            // A new purchase is paid for only here, with Util.giamua, and recorded with
            // setBuilding, so cancelling through ButtonNo costs nothing.
            if (checkInstance)
            {
                checkInstance = false;
                Util.checkInstance = false;
                PlayerPrefsController.exceptGold(Util.giamua);
                PlayerPrefsController.setBuilding(tag);
            }
            // Position and facing are stored under tag and idcongtrinh, which Start reads back for
            // the tags it loads.
            PlayerPrefsController.setVitri(tag, idcongtrinh, rotate, transform.position.x, transform.position.y);
            Debug.Log("Save vitri " + tag + ":" + rotate + "[" + transform.position.x + "," + transform.position.y + "]");
            endMove();
        }
        else
        {
            // Shows the message at the screen centre, in Vietnamese or English depending on
            // checkLanguage.
            GameController.instance.showObjText(Util.centerCamera(), Util.checkLanguage() ? "Không đủ chỗ trống" : "There is no space", true);
        }
    }
    public void ButtonNo()
    {
        // Kept before the position is restored, so the effect for a cancelled purchase plays where
        // the building was dropped.
        Vector2 posThu = transform.position;
        // A flip is undone by flipping back, so the children it flipped and rotate follow.
        if (transform.localScale.x != oldLocalscale.x) ButtonRotate();
        transform.localScale = oldLocalscale;
        transform.position = Util.posOld;
        // A moved building takes its cells back at the restored position. A cancelled purchase,
        // which never claimed cells, is destroyed.
        if (!checkInstance)
        {
            for (int x = 0; x < sizeX; x++)
            {
                for (int z = 0; z < sizeZ; z++)
                {
                    Vector2 posNode = transform.TransformPoint(NodeToLocalPos(x, z, transform.position.z));
                    GameManager.instance.SetArray(posNode);
                    Debug.Log("SetArray");
                }
            }
        }
        // Clears any red tint and the placement block before endMove.
        maubt();
        endMove();
        // The static flag is cleared along with the local one before Destroy, so presses on other
        // buildings work again.
        if (checkInstance)
        {
            checkInstance = false;
            Util.checkInstance = false;
            Destroy(this.gameObject);
            GameController.instance.playEff(3, posThu);
        }
    }

    public void ButtonDelete()
    {

    }

    /// <summary>
    /// Mirrors the building by negating its x scale, then sets chosen children to the root scale.
    /// For checkTagNhamay tags these are child 1, the last child (with z scale 0) and the
    /// tag-specific children. For other tags it is only the last child, and only when there is more
    /// than one child.
    /// </summary>
    public void ButtonRotate()
    {
        transform.localScale = new Vector3(transform.localScale.x * (-1), transform.localScale.y, transform.localScale.z);
        if (Util.checkTagNhamay(gameObject.tag))
        {
            transform.GetChild(1).localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
            transform.GetChild(transform.childCount - 1).localScale = new Vector3(transform.localScale.x, transform.localScale.y, 0);
            if (tag == "coixaygio")
            {
                transform.GetChild(0).GetChild(2).localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
            }
            if (tag == "nhaorder")
            {
                for (int i = 0; i < transform.GetChild(0).GetChild(3).childCount; i++)
                {
                    transform.GetChild(0).GetChild(3).GetChild(i).GetChild(0).localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
                }
            }
        }
        else
        {
            if (transform.childCount > 1)
            {
                transform.GetChild(transform.childCount - 1).localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
            }
        }
        // Footprint cells are placed through TransformPoint, so a flip mirrors them and the
        // overlap has to be checked again.
        rotate = transform.localScale.x;
        checkTrung();
    }

    /// <summary>
    /// Converts a grid corner to local isometric coordinates. With x = nodeX·cellSize and h =
    /// nodeZ·cellSize, local x is (x − h)/100 and local y is (x + h)·W_H_RATE/100. For example,
    /// with cellSize 50 and W_H_RATE 0.5, node (2, 1) gives x 100, h 50 and (0.5, 0.75, z).
    /// </summary>
    public Vector3 NodeToLocalPos(int nodeX, int nodeZ, float z)
    {
        float x = nodeX * cellSize;
        float y = 0;
        float h = nodeZ * cellSize;
        float x0 = x - h * 1;
        float zz = y * Y_CORRECT + (x + h) * W_H_RATE;
        return new Vector3(x0 * 0.01f, zz * 0.01f, z);
    }

    /// <summary>
    /// Inverts NodeToLocalPos using this building's own transform. From local coordinates scaled by
    /// 100 it solves h = (y − x·W_H_RATE)/(2·W_H_RATE) and x + h, then divides each by cellSize.
    /// Tracing (0.5, 0.75) with cellSize 50 and W_H_RATE 0.5 gives x 50, y 75, z 50, mx 100 and
    /// node (2, 1).
    /// </summary>
    public Vector3 FindNodeInMaps(Vector3 target)
    {
        Vector3 LocalPos = transform.InverseTransformPoint(target);
        float x = LocalPos.x * 100;
        float y = LocalPos.y * 100;
        int z = Mathf.RoundToInt((y - x * W_H_RATE) / (2 * W_H_RATE));
        int mx = Mathf.RoundToInt(x + z);
        // mx / cellSize is integer division, so the result is already truncated toward zero when
        // FloorToInt receives it.
        int nodeX = Mathf.FloorToInt(mx / cellSize );
        int nodeZ = Mathf.FloorToInt(z / cellSize );
        return new Vector3(nodeX, nodeZ, target.z);
    }
    /// <summary>
    /// Applies the same projection at the centre of the cell, offset by cellSize / 2 in integer
    /// division. Node (0, 0) with cellSize 50 and W_H_RATE 0.5 gives x and h of 25, so the result
    /// is (0, 0.25). The z argument is not used: the Vector2 result becomes a Vector3 with z 0.
    /// </summary>
    public Vector3 NodeToCenterLocalPos(float nodeX, float nodeZ, float z)
    {
        float x = nodeX * cellSize + (cellSize /2);
        float y = 0;
        float h = nodeZ * cellSize + (cellSize / 2);
        float x0 = x - h * 1;
        float zz = y * Y_CORRECT + (x + h) * W_H_RATE;
        return new Vector2(x0 * 0.01f, zz * 0.01f);
    }

    /// <summary>
    /// Blocks ButtonYes and tints every SpriteRenderer directly under the first child red. maubt
    /// reverses both.
    /// </summary>
    public void ChuyenMauDo()
    {
        checkDatvat = false;
        for (int i = 0; i < transform.GetChild(0).childCount; i++)
        {
            if (transform.GetChild(0).GetChild(i).GetComponent<SpriteRenderer>() != null)
            {
                transform.GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().color = new Color32(203, 90, 90, 255);
            }
        }
    }
    public void maubt()
    {
        checkDatvat = true;
        for (int i = 0; i < transform.GetChild(0).childCount; i++)
        {
            if (transform.GetChild(0).GetChild(i).GetComponent<SpriteRenderer>() != null)
            {
                transform.GetChild(0).GetChild(i).GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
            }
        }
    }
    /// <summary>
    /// Maps the centre of each footprint cell to GameManager's grid and counts the cells whose
    /// value is 1, tinting the building red on any hit. The tint is cleared only when no cell is
    /// taken and no lockmap trigger is touching, so this method cannot undo a red set by
    /// OnTriggerStay2D.
    /// </summary>
    public void checkTrung()
    {
        int check = 0;
        for (int x = 0; x < sizeX; x++)
        {
            for (int z = 0; z < sizeZ; z++)
            {
                Vector3 posNode = transform.TransformPoint(NodeToCenterLocalPos(x, z, 0));
                Vector3 index = GameManager.instance.FindNodeInMaps(posNode);
                if (GameManager.instance.myArray[(int)index.x, (int)index.y] == 1)
                {
                    check = check + 1;
                    ChuyenMauDo();
                }
            }
        }
        if (check == 0 && !checkVachamLockMap)
        {
            maubt();
        }
    }
    public void xayDung()
    {
        this.transform.GetChild(1).gameObject.SetActive(false);
        this.transform.GetChild(2).gameObject.SetActive(true);
    }

    /// <summary>
    /// Raises child 4 by 0.01 world units per step for about two seconds. Each step waits at least
    /// 0.01 seconds, so the distance covered depends on frame rate. It then hides children 4 and 3,
    /// spawns phaoHoa one unit above child 4 and shows child 1 again.
    /// </summary>
    IEnumerator HoanThanhXay()
    {
        float time1 = Time.time;
        float time2 = Time.time;
        while (time2 - time1 < 2f)
        {
            time2 = Time.time;
            yield return new WaitForSeconds(0.01f);
            this.transform.GetChild(4).transform.position = new Vector3(this.transform.GetChild(4).position.x, this.transform.GetChild(4).position.y + 0.01f, 0);
        }

        this.transform.GetChild(4).gameObject.SetActive(false);
        Instantiate(phaoHoa, new Vector3(this.transform.GetChild(4).position.x, this.transform.GetChild(4).position.y + 1f, 0), Quaternion.identity);
        this.transform.GetChild(3).gameObject.SetActive(false);
        this.transform.GetChild(1).gameObject.SetActive(true);

    }

    /// <summary>
    /// Adds a Rigidbody2D only if none exists, so repeated drag frames do not stack them. Unity
    /// sends trigger messages only when a rigidbody is involved, which is what lets OnTriggerStay2D
    /// see lockmap areas. Zero gravity and a frozen position keep physics from moving the building
    /// while its transform is set directly.
    /// </summary>
    public void _addRigidbody()
    {
        if (this.GetComponent<Rigidbody2D>() == null)
        {
            if (boxPoyVacham)
            {
                boxPoyVacham.enabled = true;
            }
            this.gameObject.AddComponent<Rigidbody2D>();
            this.gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;
            this.gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
            this.gameObject.GetComponent<Rigidbody2D>().freezeRotation = true;
        }
    }
    /// <summary>
    /// Destroy takes effect at the end of the frame, while the move collider is turned off at once.
    /// </summary>
    public void _DestroyRigidbody()
    {
        if (this.GetComponent<Rigidbody2D>() != null)
        {
            Destroy(this.gameObject.GetComponent<Rigidbody2D>());
        }
        if (boxPoyVacham)
        {
            boxPoyVacham.enabled = false;
        }
    }
    /// <summary>
    /// Runs on each physics step while touching a lockmap trigger, keeping the building red and
    /// unplaceable.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.tag == "lockmap")
        {
            checkVachamLockMap = true;
            ChuyenMauDo();
        }
    }
    /// <summary>
    /// On leaving, checkTrung decides whether the tint can be cleared, since other cells may still
    /// be taken.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "lockmap")
        {
            checkVachamLockMap = false;
            checkTrung();
        }
    }
}
