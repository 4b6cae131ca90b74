/*
 * Runs the main farm scene as one shared instance that other scripts reach through the static
 * field. On launch it extends the experience table, seeds a new save the first time, rebuilds
 * every saved building from stored positions and refreshes the level, experience, gold and gem
 * display. It then spawns short-lived world popups, floating gain and loss labels, effects and
 * tutorial hands on request, and most of these share the objInstan slot. Panel buttons open
 * entries of the dialog array only while Util.showPanel and Util.checkDiChuyen are false, and
 * closeDialog undoes that through short coroutines. Update sends Escape to an exit dialog or a
 * tutorial notice, and eases the camera's orthographic size while checkZoom is set.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so callers can use it only after this component has woken; a second
    /// GameController in the scene would replace it.
    /// </summary>
    public static GameController instance;

    [Header("========Prefabs==========")]
    [SerializeField]
    private GameObject objFollow;
    [SerializeField]
    private GameObject[] cvObj;
    [SerializeField]
    private GameObject objThuhoach;
    [SerializeField]
    private GameObject objRoihat;
    [SerializeField]
    private GameObject objNhan;
    [SerializeField]
    private GameObject animMove;
    [SerializeField]
    private GameObject infoItemNhamay;
    
    [Header("========Data==========")]
    public DataNongSan dataNongSan;
    public DataShop dataShop;

    [Header("========UI main==========")]
    [SerializeField]
    private Text txtLevel;
    [SerializeField]
    private Text txtExp;
    [SerializeField]
    private Text txtGold;
    [SerializeField]
    private Text txtGem;
    [SerializeField]
    private Image imgLoad;

    [Header("========Sprite gold gem exp==========")]
    public Sprite iconGold;
    public Sprite iconGem;
    public Sprite iconExp;
    public Sprite mamcay;
    public Sprite[] spLoai;
    /// <summary>
    /// Indexed directly by level, for example by loadUIMain with getLevel() and by setLevelUp. It
    /// must hold at least Util.maxLevel + 1 entries, because Awake writes every index from 15
    /// through Util.maxLevel.
    /// </summary>
    public int[] targetExp;
    public Transform posExp;
    public Transform posKho;


    [Header("========Camera zoom==========")]
    public float cameraZoom;
    public Camera myCamera;
    public bool checkZoom;
    [SerializeField]
    private Transform tfInstanceAllObj;
    [SerializeField]
    private Transform tfOdatBandau;
    [SerializeField]
    private Transform tfCoixaygiobandau;
    [SerializeField]
    private Transform tfCaychanh;
    [SerializeField]
    private Transform tfConga;
    /// <summary>
    /// Splits stock ids for getSlKho: ids below this value count toward "khonongsan", and ids from
    /// this value up count toward "khosanpham".
    /// </summary>
    [SerializeField]
    private int idEndnongsan;
    /// <summary>
    /// Single shared slot for the current popup or follower. Many spawners destroy whatever it
    /// holds before filling it, so a new popup usually removes the previous one.
    /// </summary>
    private GameObject objInstan;
    /// <summary>
    /// Kept apart from objInstan, so the move marker and a popup can both be on screen at once.
    /// </summary>
    private GameObject animmove;
    
    [Header("========Character==========")]
    [SerializeField]
    private GameObject[] avatarCharacter;
    [SerializeField]
    private GameObject[] character;

    [Header("========Nhiệm vụ==========")]
    [SerializeField]
    private GameObject dialogInforNv;
    [SerializeField]
    private GameObject imgTick;
    [SerializeField]
    private Animator animNhiemvu;

   
    [Header ("========Eff==========")]
    [SerializeField]
    private GameObject[] eff;
    [SerializeField]
    private GameObject[] effEmoij;
    [SerializeField]
    private GameObject objMay;
    [SerializeField]
    private GameObject mandem;

    [Header("========Button main==========")]
    [SerializeField]
    private GameObject[] objMain;
    [SerializeField]
    private GameObject nhanvat;

    [Header("========Hướng dẫn==========")]
    [SerializeField]
    private Transform player;
    [SerializeField]
    private GameObject[] handHD;
    [SerializeField]
    private GameObject[] chamdo;

    /// <summary>
    /// Handlers use fixed indices: 0 for settings, 2 for shop, 4 for reward, 5 for exit, 6 for task
    /// and 8 for level-up, while btnYesUnlockItemMakeClick closes 7.
    /// </summary>
    public GameObject[] dialog;
    public int idDinh, idBua, idGo;
    /// <summary>
    /// Throttles the Escape notice. It stays true for the 2 seconds of delayShowText, so holding
    /// the key shows the message at most once in that time.
    /// </summary>
    private bool showText;
    private void Awake()
    {
        instance = this;
        Util.checkFirstApp = PlayerPrefsController.getFirstApp();
       
        // Entries 0 to 14 come from the inspector, and each later level adds 350 plus the saved
        // level to the one before it. For example, with targetExp[14] = 1000 at saved level 2,
        // targetExp[15] = 1352 and targetExp[16] = 1704.
        for (int i = 15; i <= Util.maxLevel; i++)
        {
            targetExp[i] = targetExp[i - 1] + 350 + PlayerPrefsController.getLevel();
        }
        // Both avatars are hidden first and then only the saved choice is shown, so getNhanvat()
        // must return 0 or 1 to stay inside the array.
        avatarCharacter[0].SetActive(false);
        avatarCharacter[1].SetActive(false);
        avatarCharacter[PlayerPrefsController.getNhanvat()].SetActive(true);
    }
    /// <summary>
    /// Util.checkFirstApp was read in Awake, before setFirstApp(1) below, so scripts that read it
    /// during this session still see the first-launch value.
    /// </summary>
    void Start()
    {
        SoundController.instance._playMusicBgr(1);
        // The first-launch branch seeds the whole starting farm: currency, both storehouses and
        // four buildings at their scene anchor positions. Every call adds to or sets saved values,
        // so it must run only once, which the setFirstApp(1) call guards.
        if (PlayerPrefsController.getFirstApp())
        {
            if (PlayerPrefsController.getHuongdan())
            {
                tatUIMain(true);
            }


            // Marked before the seeding calls that follow it, so the branch is skipped on every
            // later launch.
            PlayerPrefsController.setFirstApp(1);
            PlayerPrefsController.setNhiemvu(0);
            PlayerPrefsController.setLevel(1);
            PlayerPrefsController.addGold(500);
            PlayerPrefsController.addGem(10);
            PlayerPrefsController.addLevelKho(Util.khonongsan);
            PlayerPrefsController.addLevelKho(Util.khosanpham);
            PlayerPrefsController.setKho(Util.khonongsan, 50);
            PlayerPrefsController.setKho(Util.khosanpham, 50);
            // Each seed position is written at index getBuilding(tag), the current count, before
            // setBuilding runs. loadDatamap later reads slots 0 to getBuilding(tag) - 1 with
            // getVitri, so these writes must come before the loadDatamap call at the end of Start.
            PlayerPrefsController.setVitri("OdatLuami", PlayerPrefsController.getBuilding("OdatLuami"), 1f, tfOdatBandau.position.x, tfOdatBandau.position.y);
            PlayerPrefsController.setBuilding("OdatLuami");

            PlayerPrefsController.setVitri("coixaygio", PlayerPrefsController.getBuilding("coixaygio"), 1f, tfCoixaygiobandau.position.x, tfCoixaygiobandau.position.y);
            PlayerPrefsController.setBuilding("coixaygio");

            PlayerPrefsController.setVitri("caychanh", PlayerPrefsController.getBuilding("caychanh"), 1f, tfCaychanh.position.x, tfCaychanh.position.y);
            PlayerPrefsController.setBuilding("caychanh");

            PlayerPrefsController.setVitri("conga", PlayerPrefsController.getBuilding("conga"), 1f, tfConga.position.x, tfConga.position.y);
            PlayerPrefsController.setBuilding("conga");

            PlayerPrefsController.newListOrder();
            PlayerPrefsController.newOrderNhiemvu(0, 15, 1);
        }
        else
        {
            // On later launches the flags are set directly instead of through the delayMay timer.
            Util.viewPlayer = true;
            PlayerPrefsController.setHuongdan(1);
        }
        // A new day clears the daily tasks at launch, before today's first counts.
        DailyTaskControll.checkNgayMoi();

        Util.showQc();

        // delayMay and the two loads start in the same frame, so the buildings and the header
        // exist while the intro object is still showing.
        StartCoroutine(delayMay());
        loadUIMain();
        loadDatamap();
    }

    private void Update()
    {
        // GetKey is true on every frame the key is held, so this block runs again each frame until
        // the key is released.
        if (Input.GetKey(KeyCode.Escape))
        {
            if (PlayerPrefsController.getHuongdan())
            {
                // Without this check a held key would spawn a new notice object on every frame.
                if (!showText)
                {
                    StartCoroutine(delayShowText());
                    showObjText(Util.centerCamera(), Util.checkLanguage() ? "Vui lòng hoàn thành hướng dẫn ban đầu trước khi thoát trò chơi" : "Please complete the initial tutorial before exiting the game", false);
                }
            }
            else
            {
                showDialogExit();
            }
          
        }
        // HandleZoom runs on each frame while checkZoom is true, and nothing in this class sets
        // checkZoom back to false.
        if (checkZoom)
        {
            HandleZoom();
        }
    }

    /// <summary>
    /// Mirrors whether delayShowNV is currently holding the panel open, so a second click can close
    /// it early.
    /// </summary>
    private bool checkShownv=false;
    /// <summary>
    /// All panel buttons follow the same gate: they open only when no panel is up and
    /// Util.checkDiChuyen is false, they set Util.showPanel, and they set Util.mouseDown, which
    /// closeDialog clears again after 1 second.
    /// </summary>
    public void btnSettingClick()
    {
        if (!Util.showPanel&&!Util.checkDiChuyen)
        {
            Debug.Log("Util.mouseDown btnSettingClick =" + Util.mouseDown);
            Util.showPanel = true;
            dialog[0].SetActive(true);
            Util.mouseDown = true;
        }
    }
    public void btnShopClick()
    {
        if (!Util.showPanel && !Util.checkDiChuyen)
        {
            Util.showPanel = true;
            // Util.checkLevelUp is cleared 3 seconds after the shop opens, whether or not the shop
            // is still open.
            StartCoroutine(delayCheckLevelUp());
            dialog[2].SetActive(true);
            showChamDo(0, false);
            Util.mouseDown = true;
        }
    }
    public void btnRewardClick()
    {
        if (!Util.showPanel && !Util.checkDiChuyen)
        {
            Util.showPanel = true;
            dialog[4].SetActive(true);
            Util.mouseDown = true;
        }
    }
    public void btnTaskClick()
    {
        if (!Util.showPanel && !Util.checkDiChuyen)
        {
            Util.showPanel = true;
            dialog[6].SetActive(true);
            DailyTaskControll.instance.loadDailyTask();
            showChamDo(1, false);
            Util.mouseDown = true;
        }
    }
    /// <summary>
    /// If imgTick is active, this opens the info dialog. Otherwise it toggles the sliding panel and
    /// re-runs checkNhiemvu for the saved task index.
    /// </summary>
    public void btnNhiemvuClick()
    {
        if (!Util.showPanel && !Util.checkDiChuyen)
        {
            if (imgTick.activeInHierarchy)
            {
                dialogInforNv.SetActive(true);
            }
            else
            {
                // This halts every coroutine this component started, not only the panel timer, so
                // a pending delayCloseDialog or delayMouseDownFalse is cancelled as well.
                StopAllCoroutines();
                // On the first click the panel shows for 10 seconds. A click while it is showing
                // hides it at once, because the timer was stopped just above.
                if (!checkShownv)
                {
                    StartCoroutine(delayShowNV());
                }
                else
                {
                    animNhiemvu.SetBool("show", false);
                    checkShownv = false;
                }
                   
                // This runs whether the panel was just opened or just closed.
                NhiemvuControll.instance.checkNhiemvu(PlayerPrefsController.getNhiemvu());

            }
        }
       
    }
    public void btnExitGameClick()
    {
     StartCoroutine(delayLoadScene());
    }
    /// <summary>
    /// Passing true to closeDialog keeps Util.showPanel true after dialog[7] hides, so the panel
    /// under it stays modal.
    /// </summary>
    public void btnYesUnlockItemMakeClick(GameObject objNhamay)
    {
        closeDialog(dialog[7], true);
        // The price is read before unlockItemMake records the new unlock, so it matches the
        // current unlock count. For example, a count of 1 costs 2 gems.
        int gem = getGemUnlockItemMake(objNhamay);
        if (PlayerPrefsController.getGem()>= gem)
        {
            PlayerPrefsController.exceptGem(gem);
            instanceObjTru(objNhamay.transform.position, iconGem, gem,Util.checkLanguage()?"đá quý":"gem");
            // Only the first NhamayControll on the object supplies the id, and the call throws if
            // there is none.
            PlayerPrefsController.unlockItemMake(objNhamay.tag, objNhamay.GetComponents<NhamayControll>()[0].idNhamay);
            objNhamay.GetComponents<NhamayControll>()[0].loadCVSanxuat();
        }
        else
        {
            showObjText(Util.centerCamera(),Util.checkLanguage()? "Không đủ đá quý":"Not enough gem", false);
        }
    }
    /// <summary>
    /// Maps the saved unlock count to a gem price: 1 costs 2, 2 costs 5 and 3 costs 10. Any other
    /// count, including 0, costs 1.
    /// </summary>
    public int getGemUnlockItemMake(GameObject objNhamay)
    {
        switch (PlayerPrefsController.getUnlockItemMake(objNhamay.tag, objNhamay.GetComponents<NhamayControll>()[0].idNhamay))
        {
            case 1:
                return 2;
            case 2:
                return 5;
            case 3:
                return 10;
            default:
                return 1;
        }
    }
    /// <summary>
    /// Spawns cvObj[2] at the clicked object, starts its countdown from timeclock and links it back
    /// to the clicked object and item id. The UI root is scaled by Util.getSize().
    /// </summary>
    public void showCvTime(GameObject obj, int idsp, int timeclock)
    {
        var pos = (Vector2)obj.transform.position;
        if (objInstan != null)
        {
            Destroy(objInstan);
        }
        objInstan = Instantiate(cvObj[2], pos, Quaternion.identity);
        objInstan.GetComponent<DonghoGame>()._Dem(timeclock);
        objInstan.GetComponent<DonghoGame>().idsp = idsp;
        objInstan.GetComponent<DonghoGame>().objClick = obj;

        Vector3 _scale = objInstan.transform.GetChild(0).GetComponent<RectTransform>().localScale;
        objInstan.transform.GetChild(0).GetComponent<RectTransform>().localScale = new Vector3(_scale.x * Util.getSize(), _scale.y * Util.getSize(), _scale.z);
        // The clock disappears after 5 seconds unless a later popup replaces objInstan first.
        Destroy(objInstan, 5);
    }

    /// <summary>
    /// Shows the cvObj[id] popup at the object, with the icon from getIdSprite and the first
    /// ingredient's required count. The count text is colored from current stock against that count
    /// through Util.getColorText.
    /// </summary>
    public void showCVConvat(int id, GameObject obj, EnumGame.CONVAT loai)
    {
        if (objInstan != null)
        {
            Destroy(objInstan);
        }
        objInstan = Instantiate(cvObj[id], obj.transform.position, Quaternion.identity);
        // Outside the tutorial the popup expires after 5 seconds. During the tutorial it stays
        // until the next popup or destroyObjInstance removes it.
        if (!PlayerPrefsController.getHuongdan())
        {
            Destroy(objInstan, 5);
        }

        objInstan.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = getIdSprite(loai);
        objInstan.transform.GetChild(0).GetChild(1).GetComponent<Image>().SetNativeSize();
        objInstan.transform.GetChild(0).GetChild(1).GetComponent<DragObj>().convat = loai;
        objInstan.transform.GetChild(0).GetChild(1).GetComponent<DragObj>().checkConvat = true;

        // Only the first entry of nguyenlieu is shown, so the data entry must have at least one
        // ingredient.
        int sl = dataNongSan.data[obj.GetComponent<ConvatControll>().idSp].nguyenlieu[0].soluong;
        int idsp = dataNongSan.data[obj.GetComponent<ConvatControll>().idSp].nguyenlieu[0].idsanpham;
        objInstan.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
        objInstan.transform.GetChild(0).GetChild(2).GetComponent<Text>().text = sl + "";
        objInstan.transform.GetChild(0).GetChild(2).GetComponent<Text>().color = Util.getColorText(PlayerPrefsController.getVpKho(idsp), sl);

        Vector3 _scale = objInstan.transform.GetChild(0).GetComponent<RectTransform>().localScale;
        objInstan.transform.GetChild(0).GetComponent<RectTransform>().localScale = new Vector3(_scale.x * Util.getSize(), _scale.y * Util.getSize(), _scale.z);
    }
    /// <summary>
    /// Picks the data entry whose icon stands for the given enum value: LON uses 1, BO uses 2, CUU
    /// uses 3 and ONG uses 5. Every other value falls back to entry 0.
    /// </summary>
    Sprite getIdSprite(EnumGame.CONVAT loai)
    {
        int i = 0;
        switch (loai)
        {
            case EnumGame.CONVAT.LON:
                i = 1;
                break;
            case EnumGame.CONVAT.BO:
                i = 2;
                break;
            case EnumGame.CONVAT.CUU:
                i = 3;
                break;
            case EnumGame.CONVAT.ONG:
                i = 5;
                break;
       }
        return dataNongSan.data[i].icon;
    }
    /// <summary>
    /// id 1 places the popup at the object with fixed downward offsets. Other ids use
    /// getPosCanvasMove. Only ids 0 and 1 get extra setup below.
    /// </summary>
    public void showCVObj(int id, GameObject obj, EnumGame.LOAI loai)
    {
        if (objInstan != null)
        {
            Destroy(objInstan);
        }
        var pos = obj.transform.position;
        pos.z = 0;
        // For example, an "odat" tag at y = 3 puts the popup at y = 2.8, and a tag accepted by
        // Util.checkTagConvat lowers it by 0.7.
        if (id == 1)
        {
            if (Util.checkTagConvat(obj.tag))
            {
                pos.y -= 0.7f;
            }
            if (obj.tag == "odat")
            {
                pos.y -= 0.2f;
            }
        }
        else
        {
         
            pos = getPosCanvasMove(obj);
        }
        objInstan = Instantiate(cvObj[id], pos, Quaternion.identity);

        switch (id)
        {
            case 0:
                // The listeners are added to a fresh instance, so each button calls the SmallHouse
                // method only once per click.
                objInstan.transform.GetChild(0).GetChild(0).GetComponent<Button>().onClick.AddListener(() =>
                {
                    obj.GetComponent<SmallHouse>().ButtonYes();

                });
                objInstan.transform.GetChild(0).GetChild(1).GetComponent<Button>().onClick.AddListener(() =>
                {
                    obj.GetComponent<SmallHouse>().ButtonNo();
                });

                objInstan.transform.GetChild(0).GetChild(2).GetComponent<Button>().onClick.AddListener(() =>
                {
                    obj.GetComponent<SmallHouse>().ButtonRotate();
                });

                objInstan.transform.position = new Vector3(objInstan.transform.position.x, objInstan.transform.position.y, 0);
                // The popup is parented to the building so it moves with it. Its z is reset just
                // before, because the spawn position came from getPosCanvasMove as a Vector2.
                objInstan.transform.SetParent(obj.transform);
                break;
            case 1:
                if (loai == EnumGame.LOAI.TUOINUOC)
                {
                    objInstan.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = spLoai[0];
                }
                else if (loai == EnumGame.LOAI.THUHOACH)
                {
                    objInstan.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = spLoai[1];
                }
                else if (loai == EnumGame.LOAI.THUHOACH_LN)
                {
                    objInstan.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = spLoai[2];
                }
                objInstan.transform.GetChild(0).GetChild(1).GetComponent<Image>().SetNativeSize();
                objInstan.transform.GetChild(0).GetChild(1).GetComponent<DragObj>().loai = loai;
                // As in showCVConvat, a tutorial popup is kept until it is replaced, and otherwise
                // it expires after 4 seconds.
                if (!PlayerPrefsController.getHuongdan())
                {
                   Destroy(objInstan, 4);
                }
                break;
            case 2:
                break;
        }
        // Every id ends here, so each cvObj prefab used must have a RectTransform as its first
        // child.
        Vector3 scale = objInstan.transform.GetChild(0).GetComponent<RectTransform>().localScale;
        objInstan.transform.GetChild(0).GetComponent<RectTransform>().localScale = new Vector3(scale.x * Util.getSize(), scale.y * Util.getSize(), scale.z);
    }
    /// <summary>
    /// Lifts the popup above the building by a height set per tag. For example, "nhanongsan" at (2,
    /// 3) gives (2, 4.5), and a tag not listed keeps the object's own position.
    /// </summary>
    Vector2 getPosCanvasMove(GameObject obj)
    {
        var pos = (Vector2)obj.transform.position;
        switch (obj.tag)
        {
            case "OdatLuami":
            case "OdatNgo":
            case "OdatBingo":
            case "OdatDuahau":
            case "OdatBong":
            case "OdatNhotim":
            case "OdatNhotrang":
                pos.y += 0.6f;
                break;
            case "coixaygio":
                pos.y += 0.6f;
                break;
            case "nhabanh":
            case "nhahoaqua":
            case "nhabupbe":
            case "nhathomay":
            case "nhasua":
            case "nhanuongthit":
            case "nharuou":
                pos.y += 0.5f;
                break;
            case "nhaorder":
            case "nhakho":
                pos.y += 1f;
                break;
            case "nhanongsan":
                pos.y += 1.5f;
                break;
        }
        return pos;
    }
    public void destroyObjInstance()
    {
        if (objInstan != null)
        {
            Destroy(objInstan);
        }
    }
    /// <summary>
    /// The three follower spawners share the objFollow prefab and differ only in the fields they
    /// set on ObjFollow. This one and instanObjThucan also scale it by Util.getSize(), with a z
    /// scale of 0.
    /// </summary>
    public void instanObjVaCham(EnumGame.LOAI loai, Vector3 pos)
    {
        destroyObjInstance();
        objInstan = Instantiate(objFollow, pos, Quaternion.identity);
        objInstan.GetComponent<ObjFollow>().loai = loai;
        objInstan.transform.localScale = new Vector3(Util.getSize(), Util.getSize(), 0);
    }
    /// <summary>
    /// No size scaling is applied here, unlike the other two follower spawners.
    /// </summary>
    public void instanObjFollowNhamay(GameObject itemNhamay)
    {
        var pos = (Vector2)itemNhamay.transform.position;
        destroyObjInstance();
        objInstan = Instantiate(objFollow, pos, Quaternion.identity);
        objInstan.GetComponent<ObjFollow>().itemnhamay = itemNhamay;
        objInstan.GetComponent<ObjFollow>().idspnhamay = itemNhamay.GetComponent<DragObj>().idSPNhamay;
        objInstan.GetComponent<ObjFollow>().idnhamay = itemNhamay.GetComponent<DragObj>().nhamayControll.idNhamay;
    }
    public void instanObjThucan(EnumGame.CONVAT convat, Vector3 pos)
    {
        destroyObjInstance();
        objInstan = Instantiate(objFollow, pos, Quaternion.identity);
        objInstan.GetComponent<ObjFollow>().convat = convat;
        objInstan.GetComponent<ObjFollow>().checkConvat = true;
        objInstan.transform.localScale = new Vector3(Util.getSize(), Util.getSize(), 0);
    }
    /// <summary>
    /// This object never uses objInstan, so it is not replaced by popups.
    /// </summary>
    public void _sinhObjThuhoach(Vector2 pos, int idsp, string nameObj)
    {
        GameObject obj = Instantiate(objThuhoach, pos, Quaternion.identity);
        if (PlayerPrefsController.getHuongdan())
        {
           
            // Both Destroy calls stay pending, and the earlier one takes effect: 2.5 seconds
            // during the tutorial and 5 seconds otherwise.
            Destroy(obj,2.5f);
        }
        
        obj.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite = dataNongSan.data[idsp].icon;
        obj.transform.localScale = new Vector3(Util.getSize(), Util.getSize(), 0);
        Destroy(obj, 5);
    }
    /// <summary>
    /// This method, instanceObjNhan and instanceObjTru assign objInstan without destroying what it
    /// held. The earlier object still goes away on its own timer.
    /// </summary>
    public void instanceObjRoihat(Vector3 pos, int idsp, int sl)
    {
        objInstan = Instantiate(objRoihat, pos, Quaternion.identity);
        // An idsp of -1 selects the gold icon and a gold label. Any other id indexes dataNongSan,
        // so it must be a valid entry.
        if (idsp == -1)
        {
            objInstan.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = iconGold;
            objInstan.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
            objInstan.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = Util.checkLanguage()? "-" + sl + " vàng" : "-" + sl + " gold";
        }
        else
        {
            // For an item, the label is shown only for a positive amount, while the icon is always
            // set.
            if (sl > 0)
            {
                objInstan.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
                objInstan.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = Util.checkLanguage()? "-" + sl + " " + dataNongSan.data[idsp].nameV : "-" + sl + " " + dataNongSan.data[idsp].nameE;
            }
            objInstan.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = dataNongSan.data[idsp].icon;

        }
        objInstan.transform.GetChild(0).GetChild(0).GetComponent<Image>().SetNativeSize();
        Vector3 scale = objInstan.transform.GetChild(0).GetComponent<RectTransform>().localScale;
        objInstan.transform.GetChild(0).GetComponent<RectTransform>().localScale = new Vector3(scale.x * Util.getSize(), scale.y * Util.getSize(), scale.z);
        Destroy(objInstan, 1.2f);
    }

    /// <summary>
    /// Shows a "+amount name" label for 2 seconds, and plays sound 24 only when the icon is the
    /// gold sprite.
    /// </summary>
    public void instanceObjNhan(Vector3 pos, Sprite icon, int soluong, string namevp)
    {
        pos.z = 0;
        objInstan = Instantiate(objNhan, pos, Quaternion.identity);
        objInstan.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = icon;
        objInstan.transform.GetChild(0).GetChild(0).GetComponent<Image>().SetNativeSize();
        objInstan.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "+" + soluong + " " + namevp;
        Vector3 scale = objInstan.transform.GetChild(0).GetComponent<RectTransform>().localScale;
        objInstan.transform.GetChild(0).GetComponent<RectTransform>().localScale = new Vector3(scale.x * Util.getSize(), scale.y * Util.getSize(), scale.z);
        if (icon == iconGold)
        {
            SoundController.instance._playSound(24);
        }
        Destroy(objInstan, 2);
    }
    /// <summary>
    /// Reuses the objRoihat prefab for a "-amount name" label, as btnYesUnlockItemMakeClick does
    /// for gem spending. Sound 24 plays for both gold and gem icons.
    /// </summary>
    public void instanceObjTru(Vector3 pos, Sprite icon, int soluong, string namevp)
    {
        pos.z = 0;
        objInstan = Instantiate(objRoihat, pos, Quaternion.identity);
        objInstan.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = icon;
        objInstan.transform.GetChild(0).GetChild(0).GetComponent<Image>().SetNativeSize();
        objInstan.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
        objInstan.transform.GetChild(0).GetChild(1).GetComponent<Text>().text = "-" + soluong + " " + namevp;
        Vector3 scale = objInstan.transform.GetChild(0).GetComponent<RectTransform>().localScale;
        objInstan.transform.GetChild(0).GetComponent<RectTransform>().localScale = new Vector3(scale.x * Util.getSize(), scale.y * Util.getSize(), scale.z);
        if (icon == iconGold || icon == iconGem)
        {
            SoundController.instance._playSound(24);
        }
        Destroy(objInstan, 2);
    }
    /// <summary>
    /// Only one move marker exists at a time, and it expires after 2.2 seconds.
    /// </summary>
    public void instanceAnimMove(Vector3 pos)
    {
        if (animmove != null)
        {
            Destroy(animmove);
        }
        animmove = Instantiate(animMove, pos, Quaternion.identity);
        Destroy(animmove, 2.2f);
    }
    public void destroyAnimMove()
    {
        if (animmove != null)
        {
            Destroy(animmove);
        }
    }

    /// <summary>
    /// Fills in the item's name and stock, then one slot per ingredient showing stock over need.
    /// For example, 3 in stock against 5 needed shows "3" and "/5", colored by Util.getColorText(3,
    /// 5).
    /// </summary>
    public void instanceInfoItemNhamay(Vector2 pos, int idsp)
    {
        destroyObjInstance();
        objInstan = Instantiate(infoItemNhamay, pos, Quaternion.identity);
        objInstan.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text = Util.checkLanguage() ? dataNongSan.data[idsp].nameV : dataNongSan.data[idsp].nameE;
        objInstan.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<Text>().text = "" + PlayerPrefsController.getVpKho(idsp);
        // Slot i is the child at index i under the list, so the prefab needs at least as many slot
        // children as the item has ingredients. Slots past that count are never activated here.
        for (int i = 0; i < dataNongSan.data[idsp].nguyenlieu.Length; i++)
        {
            int id = dataNongSan.data[idsp].nguyenlieu[i].idsanpham;
            int sl = dataNongSan.data[idsp].nguyenlieu[i].soluong;
            objInstan.transform.GetChild(0).GetChild(0).GetChild(2).GetChild(i).gameObject.SetActive(true);
            objInstan.transform.GetChild(0).GetChild(0).GetChild(2).GetChild(i).GetComponent<Image>().sprite = dataNongSan.data[id].icon;
            objInstan.transform.GetChild(0).GetChild(0).GetChild(2).GetChild(i).GetComponent<Image>().SetNativeSize();
            objInstan.transform.GetChild(0).GetChild(0).GetChild(2).GetChild(i).GetChild(0).GetComponent<Text>().text = "" + PlayerPrefsController.getVpKho(id);
            objInstan.transform.GetChild(0).GetChild(0).GetChild(2).GetChild(i).GetChild(0).GetComponent<Text>().color = Util.getColorText(PlayerPrefsController.getVpKho(id), sl);
            objInstan.transform.GetChild(0).GetChild(0).GetChild(2).GetChild(i).GetChild(1).GetComponent<Text>().text = "/" + sl;
        }
        Destroy(objInstan, 4);
    }
    
    /// <summary>
    /// The hand appears 0.3 seconds later and then clears objInstan, so a popup spawned in that gap
    /// is removed by it.
    /// </summary>
    public void instanceHand(int idhand, Vector2 pos)
    {
        StartCoroutine(delayInstanHand(idhand, pos));
    }
    IEnumerator delayInstanHand(int idhand, Vector2 pos)
    {
        yield return new WaitForSeconds(0.3f);
        destroyObjInstance();
        objInstan = Instantiate(handHD[idhand], pos, Quaternion.identity);
    }
    /// <summary>
    /// Rebuilds the map from saved data. For each shop entry it spawns getBuilding(tag) copies
    /// under tfInstanceAllObj, and gives each copy its slot index j as idcongtrinh and, for nhamay
    /// tags, as idNhamay.
    /// </summary>
    private void loadDatamap()
    {
        for (int i = 0; i < dataShop.data.Length; i++)
        {
            string tag = dataShop.data[i].obj.tag;
            for (int j = 0; j < PlayerPrefsController.getBuilding(tag); j++)
            {
                // Position, rotation and ids are all keyed by the same tag and index j that the
                // first-launch seeding in Start wrote.
                var pos = PlayerPrefsController.getVitri(tag, j);
                GameObject g = Instantiate(dataShop.data[i].obj, pos, Quaternion.identity, tfInstanceAllObj);
                g.GetComponent<SmallHouse>().idcongtrinh = j;
                if (Util.checkTagNhamay(g.tag))
                {
                    g.GetComponent<NhamayControll>().idNhamay = j;
                }
                // The saved rotate value multiplies the x scale, so a value of -1 mirrors the
                // building.
                float rotate_x = PlayerPrefsController.getRotate(g.tag, j);
                g.transform.localScale = new Vector3(g.transform.localScale.x * rotate_x, g.transform.localScale.y, g.transform.localScale.z);
              
               
                // The child gets the same local scale as its parent. When the parent is mirrored,
                // the two negative x values multiply, so the child's world x is positive and it is
                // not mirrored.
                if (Util.checkTagNhamay(g.tag))
                {
                    g.transform.GetChild(1).localScale = new Vector3(g.transform.localScale.x, g.transform.localScale.y, g.transform.localScale.z);
                    if (g.tag == "coixaygio")
                    {
                        g.transform.GetChild(0).GetChild(2).localScale = new Vector3(g.transform.localScale.x, g.transform.localScale.y, g.transform.localScale.z);
                    }
                }
                else if (g.transform.childCount > 1)
                {
                    g.transform.GetChild(1).localScale = new Vector3(g.transform.localScale.x, g.transform.localScale.y, g.transform.localScale.z);
                }
            }
        }
    }
    /// <summary>
    /// Holds the panel open for 10 seconds. btnNhiemvuClick can stop it early with
    /// StopAllCoroutines.
    /// </summary>
    IEnumerator delayShowNV()
    {
        checkShownv = true;
        animNhiemvu.SetBool("show", true);
        yield return new WaitForSeconds(10);
        animNhiemvu.SetBool("show", false);
        checkShownv = false;
    }
    /// <summary>
    /// Also clears objInstan and schedules Util.mouseDown to reset after 1 second, so the click
    /// that closed the dialog does not also reach the map.
    /// </summary>
    public void closeDialog(GameObject dialog, bool dialogChild)
    {
        delayMouseDown();
        destroyObjInstance();
        StartCoroutine(delayCloseDialog(dialog, dialogChild));
    }
    /// <summary>
    /// The 0.2 second wait lets the "hiden" animation play before the object is deactivated.
    /// </summary>
    IEnumerator delayCloseDialog(GameObject dialog, bool dialogChild)
    {
        dialog.GetComponent<Animator>().SetBool("hiden", true);
        yield return new WaitForSeconds(0.2f);
        // true keeps input blocked for a parent panel, and false releases it.
        Util.showPanel = dialogChild;
        dialog.SetActive(false);
    }
    /// <summary>
    /// Deactivates the dialogs at once, with no animation, and leaves Util.showPanel unchanged, so
    /// callers must set it themselves, as levelUp does.
    /// </summary>
    public void closeAllDialog()
    {
        for (int i = 0; i < dialog.Length; i++)
        {
            dialog[i].SetActive(false);
        }
    }
    public void showObjText(Vector3 pos, string txt, bool checkCanvas)
    {
        pos.z = 0;
        GameObject textObj = Instantiate(cvObj[3], pos, Quaternion.identity);
        textObj.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = txt;
        Vector3 scale = textObj.transform.GetChild(0).GetComponent<RectTransform>().localScale;
        textObj.transform.GetChild(0).GetComponent<RectTransform>().localScale = new Vector3(scale.x * Util.getSize(), scale.y * Util.getSize(), scale.z);
        // Moves the text to the "Canvas" sorting layer when the text must draw over UI.
        if (checkCanvas)
        {
            textObj.transform.GetChild(0).GetComponent<Canvas>().sortingLayerName = "Canvas";
        }
        Destroy(textObj, 2);
    }
    public void showDialogExit()
    {
        Util.showPanel = true;
        dialog[5].SetActive(true);
    }
    /// <summary>
    /// Counts the ingredients that current stock covers and succeeds only if every one is covered.
    /// An item with an empty nguyenlieu array passes, because 0 equals 0.
    /// </summary>
    public bool checkNguyenlieu(int idData)
    {
        var nguyenlieu = dataNongSan.data[idData].nguyenlieu;
        int check = 0;
        for (int i = 0; i < nguyenlieu.Length; i++)
        {
            if (PlayerPrefsController.getVpKho(nguyenlieu[i].idsanpham) >= nguyenlieu[i].soluong)
            {
                check++;
            }
        }
        if (check == nguyenlieu.Length)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Centers the camera 1.2 units above the target over 0.5 seconds with DOTween and keeps its z.
    /// Unlike camView, it also enables zoom easing.
    /// </summary>
    public void _camView(Vector2 pos)
    {
        Camera.main.transform.DOMove(new Vector3(pos.x, pos.y + 1.2f, Camera.main.transform.position.z), 0.5f);
        checkZoom = true;
    }
    public void camView(Vector2 pos)
    {
        Camera.main.transform.DOMove(new Vector3(pos.x, pos.y + 1.2f, Camera.main.transform.position.z), 0.5f);
    }
    public void camViewPlayer()
    {
        Camera.main.transform.DOMove(new Vector3(player.transform.position.x, player.transform.position.y + 1.2f, Camera.main.transform.position.z), 0.5f);
    }
    /// <summary>
    /// Moves the size 5 times the remaining gap per second. For example, from 8 toward 5 with
    /// deltaTime 0.02, the step is -0.3, giving 7.7.
    /// </summary>
    private void HandleZoom()
    {
        float diffSize = cameraZoom - myCamera.orthographicSize;
        float persen = 5;
        myCamera.orthographicSize += diffSize * persen * Time.deltaTime;
        // Clamps any overshoot on a long frame. For example, a deltaTime of 0.25 would step from 8
        // to 4.25, which is then set to 5.
        if (diffSize > 0)
        {
            if (myCamera.orthographicSize > cameraZoom)
            {
                myCamera.orthographicSize = cameraZoom;
            }
        }
        else
        {
            if (myCamera.orthographicSize < cameraZoom)
            {
                myCamera.orthographicSize = cameraZoom;
            }
        }
    }
    /// <summary>
    /// Adds up the saved stock over the id range of the named storehouse. Any other name returns 0.
    /// </summary>
    public int getSlKho(string namekho)
    {
        int sl = 0;
        switch (namekho)
        {
            case "khonongsan":
                for (int i = 0; i < idEndnongsan; i++)
                {
                    sl = sl + PlayerPrefsController.getVpKho(i);
                }
                break;
            case "khosanpham":
                for (int i = idEndnongsan; i <= dataNongSan.data.Length; i++)
                {
                    sl = sl + PlayerPrefsController.getVpKho(i);
                }
                break;
        }
        return sl;
    }
   
    /// <summary>
    /// Closes every dialog and blocks input before showing dialog[8]. The ad call is made only from
    /// level 3 upward.
    /// </summary>
    public void levelUp()
    {
        if(PlayerPrefsController.getLevel() >= 3)
        {
            Util.showQc();
        }
        closeAllDialog();
        Util.showPanel = true;
        dialog[8].SetActive(true);
        

    }
   
    public void showChamDo(int id, bool check)
    {
        chamdo[id].SetActive(check);
    }
    /// <summary>
    /// Each threshold pairs with a reward index: 20 with 0, 40 with 1, 60 with 2, 80 with 3 and 100
    /// with 4. If any reached threshold is unclaimed, the dot is shown, and nothing here hides it.
    /// For example, 45 points with reward 1 unclaimed turns it on.
    /// </summary>
    public void checkChamdoDaily()
    {
        if (PlayerPrefsController.getPts() >= 20 && !PlayerPrefsController.getReceived(0))
        {
            chamdo[1].SetActive(true);
        }
        if (PlayerPrefsController.getPts() >= 40 && !PlayerPrefsController.getReceived(1))
        {
            chamdo[1].SetActive(true);
        }
        if (PlayerPrefsController.getPts() >= 60 && !PlayerPrefsController.getReceived(2))
        {
            chamdo[1].SetActive(true);
        }
        if (PlayerPrefsController.getPts() >= 80 && !PlayerPrefsController.getReceived(3))
        {
            chamdo[1].SetActive(true);
        }
        if (PlayerPrefsController.getPts() >= 100 && !PlayerPrefsController.getReceived(4))
        {
            chamdo[1].SetActive(true);
        }

    }
    public void playEff(int id, Vector2 pos)
    {
        var obj = Instantiate(eff[id], pos, Quaternion.identity);
        Destroy(obj, 2);
    }
    public void playEmoij(GameObject obj)
    {
        var pos = (Vector2)obj.transform.position;
        pos.y += 1.7f;
        // The integer Random.Range excludes its upper bound, so every effEmoij entry can be picked
        // and the index never runs past the end.
        var random = Random.Range(0, effEmoij.Length);
        var effect = Instantiate(effEmoij[random], pos, Quaternion.identity, obj.transform);
        Destroy(effect, 2f);
    }
    /// <summary>
    /// Uses eff[6], which lasts only 0.3 seconds, so the eff array must have at least seven
    /// entries.
    /// </summary>
    public void playClick(Vector2 pos)
    {
       var obj = Instantiate(eff[6], pos, Quaternion.identity);
        Destroy(obj, 0.3f);
    }
    /// <summary>
    /// true hides every objMain button and false shows them again. Start passes true during the
    /// tutorial on first launch.
    /// </summary>
    public void tatUIMain(bool check)
    {
        for (int i = 0; i < objMain.Length; i++)
        {
            objMain[i].SetActive(!check);
        }
    }
    /// <summary>
    /// For example, with targetExp[4] = 300 and 120 current experience, lv 4 calls addExp(180) and
    /// then setExp(0).
    /// </summary>
    public void setLevelUp(int lv)
    {
        int kinhnghiem = 0;
        // Levels from Util.maxLevel up use its target. The missing experience is added, then
        // the current experience is reset to 0.
        if (lv >= Util.maxLevel)
        {
             kinhnghiem = targetExp[Util.maxLevel] - PlayerPrefsController.getExp();
        }
        else
        {
            kinhnghiem = targetExp[lv] - PlayerPrefsController.getExp();
        }
        PlayerPrefsController.addExp(kinhnghiem);
        PlayerPrefsController.setExp(0);
        loadUIMain();
        destroyObjInstance();
    }
    public void delayMouseDown()
    {
        StartCoroutine(delayMouseDownFalse());
    }
    IEnumerator delayMouseDownFalse()
    {
        yield return new WaitForSeconds(1f);
        Util.mouseDown = false;
    }
    /// <summary>
    /// Started only by btnShopClick.
    /// </summary>
    IEnumerator delayCheckLevelUp()
    {
        yield return new WaitForSeconds(3f);
        Util.checkLevelUp = false;

    }
    /// <summary>
    /// The saved level indexes targetExp, so it must stay within the array's bounds. The bar's x
    /// scale is the experience fraction.
    /// </summary>
    public void loadUIMain()
    {
        txtLevel.text = PlayerPrefsController.getLevel() + "";
        txtExp.text = PlayerPrefsController.getExp() + "/" + targetExp[PlayerPrefsController.getLevel()];
        txtGold.text = PlayerPrefsController.getGold() + "";
        txtGem.text = PlayerPrefsController.getGem() + "";
        imgLoad.transform.localScale = new Vector2(getPercent(PlayerPrefsController.getExp(), targetExp[PlayerPrefsController.getLevel()]), 1);
    }

    /// <summary>
    /// Returns now/target capped at 1. For example, 50 of 200 gives 0.25, and 150 of 100 gives 1.
    /// </summary>
    public float getPercent(long now, long target)
    {
        if (now/ (float)target > 1)
        {
            return 1;
        }
        return now / (float)target;
    }

    /// <summary>
    /// Shows objMay for 2 seconds in total and moves the camera to the player right away.
    /// </summary>
    IEnumerator delayMay()
    {
        objMay.SetActive(true);
        camViewPlayer();
        yield return new WaitForSeconds(1.8f);
        // After 1.8 seconds, during the tutorial, this sets the same Util.viewPlayer flag that
        // later launches set at once in Start, and also sets Util.start.
        if (PlayerPrefsController.getHuongdan())
        {
            Util.viewPlayer = true;
            Util.start = true;
        }
        yield return new WaitForSeconds(0.2f);

        objMay.SetActive(false);
    }
    /// <summary>
    /// The 0.3 second wait shows mandem before the "Thank" scene replaces this one.
    /// </summary>
    IEnumerator delayLoadScene()
    {
        mandem.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        SceneManager.LoadScene("Thank");
    }
    IEnumerator delayShowText()
    {
        showText = true;
        yield return new WaitForSeconds(2);
        showText = false;
    }
}
