/*
 * Runs a grid-based isometric scene. It keeps a cell occupancy table and mirrors it into the
 * pathfinding grid, and it converts between world positions and cell indices. It walks the player
 * along A* paths chosen by tapping, and makes the first four NPCs wander in short random bursts.
 * myArray and gridData are shared state; SetArray and RemoveArray change both together, so a cell
 * marked 1 is also unwalkable. Awake allocates the table, and Start builds gridData before
 * restoring saved positions into it. Each LateUpdate steps the player and the NPCs toward their
 * current target cells, and positions are saved through PlayerPrefsController when a move ends.
 */
using BitBenderGames;
using DG.Tweening;
using LORDABEX;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later instances leave it unchanged but still build their
    /// own myArray.
    /// </summary>
    public static GameManager instance;
    [SerializeField] private Color gizmosColor;
    public int sizeX;
    public int sizeZ;
    [SerializeField] private bool showGrid;
    public int cellSize;
    public float W_H_RATE;
    public float Y_CORRECT = Mathf.Cos(-0.5235988f) * Mathf.Sqrt(2);
    /// <summary>
    /// Occupancy per cell, indexed [cellX, cellZ]: 0 is free and 1 is taken by the player or a
    /// resting NPC. NPCs only step into cells holding 0.
    /// </summary>
    public int[,] myArray;
    /// <summary>
    /// Time and screen position of the last press, compared on release to tell a tap from a drag.
    /// </summary>
    float m_touchTime;
    Vector3 m_touchPos;
    public GameObject objtext;
    public PathGrid gridData;
    public Astar astar;
    [Header("Player moving")]
    [SerializeField]
    GameObject nhanvat;
    public Transform hdPos1;
    public Transform hdPos2;
    public Transform hdPos3;
    public Transform hdPos4;
    public Transform hdPos5;
    /// <summary>
    /// Path being walked. index points at the node the player is heading to, and checkmove stays
    /// true while the walk is under way.
    /// </summary>
    List<PathNode> listPath = new List<PathNode>();
    int index;
    bool checkmove;
    public float speed;
    /// <summary>
    /// World position of the cell the player last stopped on, freed again before the next path is
    /// searched.
    /// </summary>
    Vector3 posStand;

    [Header("NPC moving")]
    [SerializeField]
    GameObject[] npc;
    public float speedNpc;
    public float scaleNpc;

    /// <summary>
    /// Allocates the occupancy table, sized sizeX by sizeZ, with every cell free before Start marks
    /// restored cells.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        myArray = new int[sizeX, sizeZ];
        for (int i = 0; i < sizeX; i++)
        {
            for (int j = 0; j < sizeZ; j++)
            {
                myArray[i, j] = 0;
            }
        }
    }
    void Start()
    {
        // The grid must exist before the SetArray calls below, since SetArray only updates
        // walkability when gridData is not null.
        gridData = new PathGrid(sizeX, sizeZ, true);
        gridData.CalculateLinks(0);
        astar = new Astar(gridData);
        // The saved player position is restored only once the app has been opened before. It is
        // snapped to its cell's corner position, that cell is marked taken, and the sorting order
        // is set to match.
        if (PlayerPrefsController.getFirstApp() == false)
        {
            if (PlayerPrefsController.checkSavePosnv())
            {
                nhanvat.transform.position = PlayerPrefsController.getPosNV();
                Vector3 m_pointPos = FindNodeInMaps(nhanvat.transform.position);
                Vector2 vec2 = transform.TransformPoint(NodeToLocalPos((int)m_pointPos.x, (int)m_pointPos.y, m_pointPos.z));
                SetArray(vec2);
                setOrderPlayer();
            }
        }

        // Initial facings: NPC 2 shows direction child 3, and NPCs 0, 1 and 3 show direction child
        // 1.
        setActiveNpc(2, 3);
        setActiveNpc(0, 1);
        setActiveNpc(1, 1);
        setActiveNpc(3, 1);
        // Each NPC with a saved position is put back there and its cell marked taken, so the
        // player's path search routes around it.
        for (var i = 0; i < npc.Length; i++)
        {
            if (PlayerPrefsController.checkSavePosnpc(i))
            {
                npc[i].transform.position = PlayerPrefsController.getPosnpc(i);
                Vector3 m_pointPos = FindNodeInMaps(npc[i].transform.position);
                Vector2 vec2 = transform.TransformPoint(NodeToLocalPos((int)m_pointPos.x, (int)m_pointPos.y, m_pointPos.z));
                SetArray(vec2);
            }

        }
        // Otherwise wandering waits until npcMoving is called.
        if (PlayerPrefsController.getHuongdan() == false || !Util.checkFirstApp)
        {
            npcMoving();
        }
    }
    /// <summary>
    /// Thin wrapper over the A* search, which needs Start to have built astar.
    /// </summary>
    public Path FindPath(Node startNode, Node targetNode)
    {
        return astar.FindPath(startNode, targetNode);
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            m_touchTime = Time.realtimeSinceStartup;
            m_touchPos = Input.mousePosition;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // A release counts as a tap only within 0.2 seconds of the press and with less than 20
            // pixels of pointer movement; longer or farther gestures are ignored.
            if (Util.mouseDown == false && Time.realtimeSinceStartup - m_touchTime < 0.2f && Vector3.Distance(Input.mousePosition, m_touchPos) < 20.0f)
            {
                // Taps are also ignored while the tutorial flag, an open panel or one of the other
                // Util flags is set, or while the pointer is over a UI element.
                if (PlayerPrefsController.getHuongdan() == false && Util.showPanel == false && Util.checkInstance == false && Util.checkDiChuyen == false && !EventSystem.current.IsPointerOverGameObject())
                {
                    // The tapped point and the player's position are both turned into cells; x and
                    // y of each returned vector are cell X and cell Z.
                    Vector3 m_pointPos = FindNodeInMaps(Camera.main.ScreenToWorldPoint(Input.mousePosition));
                    m_pointPos.z = 0;
                    GameController.instance.playClick(Camera.main.ScreenToWorldPoint(Input.mousePosition));
                    Vector3 m_pointPosPlayer = FindNodeInMaps(nhanvat.transform.position);
                    Node nodeStart = new Node((int)m_pointPosPlayer.x, (int)m_pointPosPlayer.y);
                    Node nodeEnd = new Node((int)m_pointPos.x, (int)m_pointPos.y);
                    {
                        // find blocks new taps for 1.5 seconds after each accepted one, and the
                        // cooldown starts even when the target lies outside the allowed area.
                        if (find == false)
                        {
                            StartCoroutine(delayFindPath());
                            // Only targets with cell X from 27 to 75 and cell Z from 27 to 80
                            // inclusive start a walk; a tap on cell (26, 40), for example, is
                            // dropped.
                            if (nodeEnd.m_NodeX_InGrid >= 27 && nodeEnd.m_NodeX_InGrid <= 75 && nodeEnd.m_NodeZ_InGrid >= 27 && nodeEnd.m_NodeZ_InGrid <= 80)
                                playerMove(nodeStart, nodeEnd);

                        }

                    }
                }
            }
        }
    }
    /// <summary>
    /// Starts the idle timer for NPCs 0 to 3; each waits on its own before its first walk.
    /// </summary>
    public void npcMoving()
    {
        StartCoroutine(delayNpcMove(0));
        StartCoroutine(delayNpcMove(1));
        StartCoroutine(delayNpcMove(2));
        StartCoroutine(delayNpcMove(3));
    }
    public void playerMove(Node nodeStart, Node nodeEnd)
    {
        {
            // A tap on a cell marked occupied is ignored. The previous path and index are left
            // untouched, and so is the cell the player stands on.
            if (myArray[nodeEnd.m_NodeX_InGrid, nodeEnd.m_NodeZ_InGrid] != 1)
            {
                // Both the last standing cell and the current cell are freed before the path is
                // found, so the player's own cell does not block it.
                RemoveArray(posStand);
                RemoveArray(nhanvat.transform.position);
                // The new path replaces any walk in progress, and index restarts at its first
                // node.
                listPath = FindPath(nodeStart, nodeEnd).m_path;
                index = 0;
                checkmove = true;
                GameController.instance.playEmoij(nhanvat);
            }
        }
    }
    bool find = false;
    /// <summary>
    /// Tap debounce that holds find true for 1.5 seconds of scaled time.
    /// </summary>
    IEnumerator delayFindPath()
    {
        find = true;
        yield return new WaitForSeconds(1.5f);
        find = false;
    }
    /// <summary>
    /// Player movement runs here, after Update, so a path set by a tap in Update is followed from
    /// the same frame.
    /// </summary>
    void LateUpdate()
    {
        if (checkmove == true && listPath.Count > index)
        {
            nhanvat.transform.position = Vector3.MoveTowards(nhanvat.transform.position, transform.TransformPoint(NodeToLocalPos(listPath[index].m_nodeX, listPath[index].m_nodeZ, 0)), speed * Time.deltaTime);
            changeRotate(nhanvat.transform.position, transform.TransformPoint(NodeToLocalPos(listPath[index].m_nodeX, listPath[index].m_nodeZ, 0)));
            setOrderPlayer();
            // Speed and animation follow path length: more than 10 nodes runs at speed 2, fewer
            // walks at speed 1. They are set after the move, so the first frame of a new walk uses
            // whatever speed was left from before.
            if (listPath.Count > 10)
            {
                speed = 2;
                setAnimPlayer("run");
            }
            else
            {
                speed = 1;
                setAnimPlayer("walk");
            }
            // MoveTowards lands exactly on the target once it is within one frame's step, so this
            // exact comparison with zero does become true. The walker then heads for the next node
            // or, on the last one, stops.
            if (Vector3.Distance(nhanvat.transform.position, transform.TransformPoint(NodeToLocalPos(listPath[index].m_nodeX, listPath[index].m_nodeZ, 0))) == 0)
            {
                if (index + 1 < listPath.Count)
                {
                    index++;
                }
                else
                {
                    // On arrival the final cell is marked taken, the position saved, and posStand
                    // remembered so the next playerMove can free it.
                    setAnimPlayer("stand");
                    checkmove = false;
                    index = 0;
                    Vector3 m_pointPlayerPos = FindNodeInMaps(nhanvat.transform.position);
                    Vector2 vec2 = transform.TransformPoint(NodeToLocalPos((int)m_pointPlayerPos.x, (int)m_pointPlayerPos.y, m_pointPlayerPos.z));
                    SetArray(vec2);
                    PlayerPrefsController.savePosNhanvat(nhanvat.transform.position);
                    posStand = vec2;
                }
            }
        }
        // Every NPC is updated each frame whether or not the player is moving.
        moveNpc(0);
        moveNpc(1);
        moveNpc(2);
        moveNpc(3);
    }
    /// <summary>
    /// Picks a facing child from the diagonal screen direction: up-left 3, down-left 0, down-right
    /// 1, up-right 2. If either coordinate is equal, no case matches and the current facing stays.
    /// </summary>
    void changeRotate(Vector2 posstart, Vector2 posEnd)
    {
        {
            if (posstart.x > posEnd.x && posstart.y < posEnd.y)
            {
                setActivePlayer(3);
            }
            if (posstart.x > posEnd.x && posstart.y > posEnd.y)
            {
                setActivePlayer(0);
            }
            if (posstart.x < posEnd.x && posstart.y > posEnd.y)
            {
                setActivePlayer(1);
            }
            if (posstart.x < posEnd.x && posstart.y < posEnd.y)
            {
                setActivePlayer(2);
            }
        }
    }
    /// <summary>
    /// Changes only active facing children whose current animation differs, so calling it every
    /// frame from LateUpdate does not reassign an animation already playing. run plays at time
    /// scale 1.2 and any other name at 1.8. The loop stops before the last child of the first
    /// child.
    /// </summary>
    public void setAnimPlayer(string animplayer)
    {
        for (var i = 0; i < nhanvat.transform.GetChild(0).childCount - 1; i++)
        {
            if (nhanvat.transform.GetChild(0).GetChild(i).gameObject.activeInHierarchy == true)
            {
                if (nhanvat.transform.GetChild(0).GetChild(i).GetComponent<SkeletonAnimation>().AnimationName != animplayer)
                {
                    if (animplayer == "run")
                    {
                        nhanvat.transform.GetChild(0).GetChild(i).GetComponent<SkeletonAnimation>().timeScale = 1.2f;
                    }
                    else
                    {
                        nhanvat.transform.GetChild(0).GetChild(i).GetComponent<SkeletonAnimation>().timeScale = 1.8f;
                    }
                    nhanvat.transform.GetChild(0).GetChild(i).GetComponent<SkeletonAnimation>().AnimationName = animplayer;
                }
            }
        }
    }
    /// <summary>
    /// Switches facing only when the chosen child is hidden: every child of the first child except
    /// the last is disabled, then the chosen one is enabled.
    /// </summary>
    void setActivePlayer(int index)
    {
        if (nhanvat.transform.GetChild(0).GetChild(index).gameObject.activeInHierarchy == false)
        {
            for (var i = 0; i < nhanvat.transform.GetChild(0).childCount - 1; i++)
            {
                nhanvat.transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
            }
            nhanvat.transform.GetChild(0).GetChild(index).gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Depth sorting from height: the active skeleton gets (int)(y * -10 + 1) and the
    /// SpriteRenderer on child 4 gets (int)(y * -10 - 1). For y = 2.35 these are -22 and -24, since
    /// the cast truncates toward zero; lower positions get higher orders and draw in front.
    /// </summary>
    void setOrderPlayer()
    {
        for (var i = 0; i < nhanvat.transform.GetChild(0).childCount - 1; i++)
        {
            if (nhanvat.transform.GetChild(0).GetChild(i).gameObject.activeInHierarchy == true)
            {
                nhanvat.transform.GetChild(0).GetChild(i).GetComponent<MeshRenderer>().sortingOrder = (int)(nhanvat.transform.position.y * -10 + 1);
            }
        }
        nhanvat.transform.GetChild(0).GetChild(4).GetComponent<SpriteRenderer>().sortingOrder = (int)(nhanvat.transform.position.y * -10 - 1);
    }
    /// <summary>
    /// Walks one NPC through a burst of one-cell steps. When checkvitri shows the previous step is
    /// done, the NPC frees its cell and picks a random direction. It turns to face that way and
    /// steps one cell only if that cell holds 0 in myArray and lies inside its target bounds.
    /// </summary>
    void moveNpc(int id)
    {
        if (npc[id].GetComponent<NpcTargetMove>().checkmoveNpc == true)
        {
            if (npc[id].GetComponent<NpcTargetMove>().checkvitri == true)
            {
                NpcTargetMove load = npc[id].GetComponent<NpcTargetMove>();
                load.checkvitri = false;
                Vector2 pos = transform.TransformPoint(NodeToLocalPos(npc[id].GetComponent<NpcTargetMove>().x, npc[id].GetComponent<NpcTargetMove>().y, transform.position.z));
                RemoveArray(pos);
                // Random.Range with ints excludes the upper bound, so random is 0 to 3: 0 is x +
                // 1, 1 is x - 1, 2 is y + 1, 3 is y - 1.
                int random = Random.Range(0, 4);
                int Xmin = load.targetMinX;
                int Xmax = load.targetMaxX;
                int Ymin = load.targetMinY;
                int Ymax = load.targetMaxY;
                setAnimNpc(id, "walk");
                setActiveNpc(id, random);
                // A refused step leaves x and y unchanged, so the NPC is already on its target
                // below and that turn still counts as a step.
                switch (random)
                {
                    case 0:
                        if (myArray[load.x + 1, load.y] == 0)
                        {
                            if (load.x + 1 >= Xmin && load.x + 1 <= Xmax)
                                load.x = load.x + 1;
                        }
                        break;
                    case 1:
                        if (myArray[load.x - 1, load.y] == 0)
                        {
                            if (load.x - 1 >= Xmin && load.x - 1 <= Xmax)
                                load.x = load.x - 1;
                        }
                        break;
                    case 2:
                        if (myArray[load.x, load.y + 1] == 0)
                        {
                            if (load.y + 1 >= Ymin && load.y + 1 <= Ymax)
                                load.y = load.y + 1;
                        }
                        break;
                    case 3:
                        if (myArray[load.x, load.y - 1] == 0)
                        {
                            if (load.y - 1 >= Ymin && load.y - 1 <= Ymax)
                                load.y = load.y - 1;
                        }
                        break;
                    default:
                        break;
                }
            }
            if (npc[id].GetComponent<NpcTargetMove>().checkmoveNpc == true)
            {
                // Each arrival saves the position, allows the next step and counts it in sobuoc.
                // On the seventh the NPC stops, shows stand, takes its cell in myArray and
                // gridData, and starts a new idle wait. While walking, no cell is marked for it.
                if (Vector3.Distance(npc[id].transform.position, transform.TransformPoint(NodeToLocalPos(npc[id].GetComponent<NpcTargetMove>().x, npc[id].GetComponent<NpcTargetMove>().y, 0))) == 0)
                {
                    npc[id].GetComponent<NpcTargetMove>().checkvitri = true;
                    PlayerPrefsController.savePosnpc(id, npc[id].transform.position);
                    npc[id].GetComponent<NpcTargetMove>().sobuoc += 1;
                    if (npc[id].GetComponent<NpcTargetMove>().sobuoc == 7)
                    {
                        npc[id].GetComponent<NpcTargetMove>().sobuoc = 0;
                        npc[id].GetComponent<NpcTargetMove>().checkmoveNpc = false;
                        setAnimNpc(id, "stand");
                        Vector2 pos = transform.TransformPoint(NodeToLocalPos(npc[id].GetComponent<NpcTargetMove>().x, npc[id].GetComponent<NpcTargetMove>().y, transform.position.z));
                        SetArray(pos);
                        StartCoroutine(delayNpcMove(id));
                    }
                    if (npc[id].GetComponent<NpcTargetMove>().sobuoc > 7)
                        npc[id].GetComponent<NpcTargetMove>().sobuoc = 0;
                    // Random.Range(0, 10) gives 0 to 9, so one arrival in ten on average plays an
                    // emoji.
                    int kt = Random.Range(0, 10);
                    if (kt == 5)
                    {
                        GameController.instance.playEmoij(npc[id]);
                    }
                }
                // Right after an arrival the target is still the current cell, so this move is
                // zero until the next frame picks a step.
                npc[id].transform.position = Vector3.MoveTowards(npc[id].transform.position, transform.TransformPoint(NodeToLocalPos(npc[id].GetComponent<NpcTargetMove>().x, npc[id].GetComponent<NpcTargetMove>().y, 0)), speedNpc * Time.deltaTime);
                setOrderNpc(id);
            }
        }
    }
    /// <summary>
    /// Idle timer for one NPC. It first sets the NPC's target to the cell it stands on, so the next
    /// burst starts there, and schedules a possible emoji. It then waits a whole number of seconds
    /// from 10 + id to 19 + id, for example 12 to 21 for NPC 2. Last, it frees that cell and sets
    /// both flags so moveNpc starts a burst.
    /// </summary>
    IEnumerator delayNpcMove(int id)
    {
        npc[id].GetComponent<NpcTargetMove>().x = (int)FindNodeInMaps(npc[id].transform.position).x;
        npc[id].GetComponent<NpcTargetMove>().y = (int)FindNodeInMaps(npc[id].transform.position).y;
        StartCoroutine(delayEffEmoij(id));
        yield return new WaitForSeconds(Random.Range(10 + (id), 20 + (id)));
        Vector2 target = transform.TransformPoint(NodeToLocalPos(npc[id].GetComponent<NpcTargetMove>().x, npc[id].GetComponent<NpcTargetMove>().y, transform.position.z));
        RemoveArray(target);
        npc[id].GetComponent<NpcTargetMove>().checkvitri = true;
        npc[id].GetComponent<NpcTargetMove>().checkmoveNpc = true;
    }
    /// <summary>
    /// After 5 to 9 whole seconds, plays an emoji with a one in five chance.
    /// </summary>
    IEnumerator delayEffEmoij(int id)
    {
        yield return new WaitForSeconds(Random.Range(5, 10));
        if (Random.Range(0, 5) == 2)
        {
            GameController.instance.playEmoij(npc[id]);
        }
    }
    /// <summary>
    /// Sets the same animation on all four facing children, so whichever one is visible shows it.
    /// </summary>
    void setAnimNpc(int id, string animnpc)
    {
        npc[id].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = animnpc;
        npc[id].transform.GetChild(1).GetComponent<SkeletonAnimation>().AnimationName = animnpc;
        npc[id].transform.GetChild(2).GetComponent<SkeletonAnimation>().AnimationName = animnpc;
        npc[id].transform.GetChild(3).GetComponent<SkeletonAnimation>().AnimationName = animnpc;
    }
    /// <summary>
    /// Shows one facing by giving child huong a scale of scaleNpc and the other three zero scale;
    /// facings 2 and 3 are mirrored with a negative x scale. Any other huong changes nothing.
    /// </summary>
    void setActiveNpc(int id, int huong)
    {
        Transform myTarget = npc[id].transform;
        switch (huong)
        {
            case 0:
                myTarget.GetChild(0).transform.localScale = new Vector3(scaleNpc, scaleNpc, scaleNpc);
                myTarget.GetChild(1).transform.localScale = Vector3.zero;
                myTarget.GetChild(2).transform.localScale = Vector3.zero;
                myTarget.GetChild(3).transform.localScale = Vector3.zero;
                break;
            case 1:
                myTarget.GetChild(0).transform.localScale = Vector3.zero;
                myTarget.GetChild(1).transform.localScale = new Vector3(scaleNpc, scaleNpc, scaleNpc);
                myTarget.GetChild(2).transform.localScale = Vector3.zero;
                myTarget.GetChild(3).transform.localScale = Vector3.zero;
                break;
            case 2:
                myTarget.GetChild(0).transform.localScale = Vector3.zero;
                myTarget.GetChild(1).transform.localScale = Vector3.zero;
                myTarget.GetChild(2).transform.localScale = new Vector3(-scaleNpc, scaleNpc, scaleNpc);
                myTarget.GetChild(3).transform.localScale = Vector3.zero;
                break;
            case 3:
                myTarget.GetChild(0).transform.localScale = Vector3.zero;
                myTarget.GetChild(1).transform.localScale = Vector3.zero;
                myTarget.GetChild(2).transform.localScale = Vector3.zero;
                myTarget.GetChild(3).transform.localScale = new Vector3(-scaleNpc, scaleNpc, scaleNpc);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Same depth rule as setOrderPlayer, applied to all four facing children and the sprite on
    /// child 4.
    /// </summary>
    void setOrderNpc(int id)
    {
        npc[id].transform.GetChild(0).GetComponent<MeshRenderer>().sortingOrder = (int)(npc[id].transform.position.y * -10 + 1);
        npc[id].transform.GetChild(1).GetComponent<MeshRenderer>().sortingOrder = (int)(npc[id].transform.position.y * -10 + 1);
        npc[id].transform.GetChild(2).GetComponent<MeshRenderer>().sortingOrder = (int)(npc[id].transform.position.y * -10 + 1);
        npc[id].transform.GetChild(3).GetComponent<MeshRenderer>().sortingOrder = (int)(npc[id].transform.position.y * -10 + 1);
        npc[id].transform.GetChild(4).GetComponent<SpriteRenderer>().sortingOrder = (int)(npc[id].transform.position.y * -10 - 1);
    }
    /// <summary>
    /// Snaps a world position to its cell's corner position from NodeToLocalPos, in world space,
    /// keeping the input z.
    /// </summary>
    public Vector3 posNew(Vector3 pos)
    {
        Vector2 pointPos = FindNodeInMaps(pos);
        Vector2 vec2 = NodeToLocalPos((int)pointPos.x, (int)pointPos.y, pos.z);
        Vector2 newPos = transform.TransformPoint(vec2);
        return new Vector3(newPos.x, newPos.y, pos.z);
    }
    /// <summary>
    /// Marks the cell holding pos as taken; gridData is checked for null because Start builds it.
    /// </summary>
    public void SetArray(Vector3 pos)
    {
        Vector3 pointPos = FindNodeInMaps(pos);
        myArray[(int)pointPos.x, (int)pointPos.y] = 1;
        if (gridData != null)
        {
            gridData.SetWalkable((int)pointPos.x, (int)pointPos.y, false);

        }
    }
    /// <summary>
    /// Unlike SetArray it does not check gridData, so it needs Start to have run.
    /// </summary>
    public void RemoveArray(Vector3 pos)
    {
        Vector3 pointPos = FindNodeInMaps(pos);
        // The cell is freed in myArray and made walkable again in gridData.
        myArray[(int)pointPos.x, (int)pointPos.y] = 0;
        gridData.SetWalkable((int)pointPos.x, (int)pointPos.y, true);

    }
    /// <summary>
    /// Sets MobileTouchCamera's static checkCamFollow flag; UnlockCam clears it.
    /// </summary>
    public void LockCam()
    {
        MobileTouchCamera.checkCamFollow = true;
    }

    public void UnlockCam()
    {
        MobileTouchCamera.checkCamFollow = false;
    }

    /// <summary>
    /// In the editor, when showGrid is on, draws sizeX + 1 lines of constant X and sizeZ + 1 lines
    /// of constant Z, outlining every cell of the grid.
    /// </summary>
    void OnDrawGizmos()
    {
        if (showGrid)
        {
            Gizmos.color = gizmosColor;
            for (int x = 0; x <= sizeX; x++)
            {
                Vector3 start = NodeToLocalPos(x, 0, 0);
                Vector3 end = NodeToLocalPos(x, sizeZ, 0);
                Gizmos.DrawLine(transform.TransformPoint(start), transform.TransformPoint(end));
            }
            for (int z = 0; z <= sizeZ; z++)
            {
                Vector3 start = NodeToLocalPos(0, z, 0);
                Vector3 end = NodeToLocalPos(sizeX, z, 0);
                Gizmos.DrawLine(transform.TransformPoint(start), transform.TransformPoint(end));
            }

        }
    }
    /// <summary>
    /// Projects a cell corner to local isometric coordinates. With xx and zz the cell indices times
    /// cellSize, px = xx - zz and py = (xx + zz) * W_H_RATE, both then scaled by 0.01. For cellSize
    /// 10, W_H_RATE 0.5 and cell (3, 1): xx 30, zz 10, px 20, py 20, giving (0.2, 0.2, z). Since yy
    /// is 0, Y_CORRECT plays no part.
    /// </summary>
    public Vector3 NodeToLocalPos(int nodeX, int nodeZ, float z)
    {
        float xx = nodeX * cellSize;
        float yy = 0;
        float zz = nodeZ * cellSize;
        float px = xx - zz;
        float py = yy * Y_CORRECT + (xx + zz) * W_H_RATE;
        return new Vector3(px * 0.01f, py * 0.01f, z);
    }
    /// <summary>
    /// Inverse of NodeToLocalPos. From local units times 100 it solves nodeZ = (yy - xx * W_H_RATE)
    /// / (2 * W_H_RATE) and nodeX = xx + nodeZ, rounding each, then divides by cellSize. Local
    /// (0.2, 0.2) gives 20 and 20, nodeZ 10, nodeX 30, cell (3, 1). The division is between ints,
    /// so it truncates toward zero before FloorToInt runs. The result holds cell X in x, cell Z in
    /// y and the input z.
    /// </summary>
    public Vector3 FindNodeInMaps(Vector3 target)
    {
        Vector3 pos = transform.InverseTransformPoint(target);
        float xx = pos.x * 100;
        float yy = pos.y * 100;
        int nodeZ = Mathf.RoundToInt((yy - xx * W_H_RATE) / (2 * W_H_RATE));
        int nodeX = Mathf.RoundToInt(xx + nodeZ);
        int nodex = Mathf.FloorToInt(nodeX / cellSize);
        int nodez = Mathf.FloorToInt(nodeZ / cellSize);
        return new Vector3(nodex, nodez, target.z);
    }
    /// <summary>
    /// Same projection as NodeToLocalPos shifted half a cell on both axes to reach the cell centre;
    /// cellSize / 2 is integer division, so an odd cellSize of 5 shifts by 2.
    /// </summary>
    public Vector3 NodeToCenterLocalPos(float nodeX, float nodeZ, float z)
    {
        float xx = nodeX * cellSize + cellSize / 2;
        float yy = 0;
        float zz = nodeZ * cellSize + cellSize / 2;
        float px = xx - zz;
        float py = yy * Y_CORRECT + (xx + zz) * W_H_RATE;
        return new Vector3(px * 0.01f, py * 0.01f, z);
    }
    /// <summary>
    /// Solves the grid equations with py negated and floors nodeX / size and nodeZ / size in
    /// floating point, returning the cell as a Vector2.
    /// </summary>
    public Vector2 LocalPosToIsoGrid(float size, float px, float py)
    {
        px *= 100;
        py *= 100;
        float nodeZ = (-py - px * W_H_RATE) / (2 * W_H_RATE);
        float nodeX = px + nodeZ;
        var nodeXInGrid = Mathf.FloorToInt(nodeX / size);
        var nodeZInGrid = Mathf.FloorToInt(nodeZ / size);
        return new Vector2(nodeXInGrid, nodeZInGrid);
    }
}
