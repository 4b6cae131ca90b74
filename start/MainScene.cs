using System;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The engine's part for the main scene: makes in code the objects the scene would hold, with
/// the game's classes on them and their serialized fields wired, loads data/ into the data
/// assets, and keeps the references that the start and the tests read. Art is blank.
/// </summary>
public class MainScene
{
    public Camera camera;
    public GameController gameController;
    public GameManager gameManager;
    public SoundController sound;
    public OrderControll orderHouse;
    public GameObject barn, storehouse, player, levelUpShortcut;
    public GameObject[] npcs;
    public Text txtLevel, txtExp, txtGold, txtGem;
    public Button btnSetting, btnShop, btnReward, btnTask, btnNhiemvu;
    public GameObject[] dialogs;
    public GameObject dialogOrder, dialogKho, dialogInforNv, dialogNhanthuong, hdThuhoach, hdTrongcay, questPanel;
    public Button btnSend, btnDeleteOrder, btnCloseOrder, btnNpcTalk, btnPlayerTalk, btnMusic, btnSound, btnExit;

    Transform canvas, allObj;

    /// <summary>A new launch on the given save: the engine starts afresh and loads the main scene.</summary>
    public static MainScene Launch(string saveFile, int seed = 1)
    {
        EngineHost.Reset(seed);
        PlayerPrefs.Load(saveFile);
        EngineHost.SceneBuilders["Thank"] = () => new GameObject("Thanks").AddComponent<Thanks>();
        var scene = new MainScene();
        EngineHost.LoadScene(scene.Build);
        return scene;
    }

    /// <summary>World position of a map cell's corner (GameManager's projection, cellSize 45, W_H_RATE 0.58).</summary>
    public static Vector3 Node(float x, float z)
    {
        return new Vector3((x - z) * 0.45f, (x + z) * 0.261f, 0);
    }

    void Build()
    {
        DataLoader.Prefabs.Clear();
        var cam = Obj("Main Camera", null, 0, 24, -10);
        cam.tag = "MainCamera";
        camera = cam.AddComponent<Camera>();
        camera.orthographicSize = 5;
        Obj("EventSystem").AddComponent<EventSystem>();
        canvas = Obj("Canvas").transform;

        foreach (var tag in new[] { "OdatLuami", "OdatNgo", "OdatBingo", "OdatDuahau", "OdatBong", "OdatNhotim", "OdatNhotrang" })
        {
            DataLoader.Prefabs[tag] = PlotPrefab(tag, (EnumGame.LOAICAY)DataLoader.Prefabs.Count);
        }
        string[] trees = { "caychanh", "caytao", "caycherry" };
        for (int i = 0; i < trees.Length; i++) DataLoader.Prefabs[trees[i]] = TreePrefab(trees[i], (EnumGame.LOAICAYLAUNAM)i, 7 + i);
        string[] factories = { "coixaygio", "nhabanh", "nhasua", "nhahoaqua", "nhanuongthit", "nharuou", "nhabupbe", "nhathomay" };
        int[] products = { 5, 4, 4, 4, 4, 4, 4, 5 };
        var collect = CollectPrefab();
        for (int i = 0, id = 15; i < factories.Length; id += products[i], i++) DataLoader.Prefabs[factories[i]] = FactoryPrefab(factories[i], id, products[i], collect);
        string[] animals = { "conga", "conlon", "conbo", "concuu", "nhaong" };
        for (int i = 0; i < animals.Length; i++) DataLoader.Prefabs[animals[i]] = AnimalPrefab(animals[i], (EnumGame.CONVAT)i, 10 + i);
        for (int i = 1; i <= 6; i++) DataLoader.Prefabs["trangtri" + i] = Building(EngineHost.Prefab("trangtri" + i), "trangtri" + i, 1, true);

        player = PlayerObject();
        npcs = new GameObject[5];
        Vector3[] npcCells = { Node(48, 43), Node(43, 47), Node(53, 56), Node(57, 48), Node(44, 38) };
        for (int i = 0; i < npcs.Length; i++) npcs[i] = Npc("npc" + i, npcCells[i], i);
        gameManager = GameManagerObject();
        gameController = GameControllerObject();
        sound = SoundObject();
        QuestObjects();
        orderHouse = OrderHouse();
        barn = Warehouse("nhanongsan", Node(57, 40), 0);
        storehouse = Warehouse("nhakho", Node(40, 57), 1);
        Tutorial();
        levelUpShortcut = Obj("levelup", null, Node(62, 62).x, Node(62, 62).y, Node(62, 62).y);
        Box(levelUpShortcut, 0.6f, 0.6f);
        levelUpShortcut.AddComponent<muosedownlevelup>();
        var ads = Obj("Ads").AddComponent<MobileRewardVideoAd>();
        ads.rewardControll = dialogs[4].GetComponent<RewardControll>();
    }

    // ---------------------------------------------------------------- the map's people

    GameObject PlayerObject()
    {
        var go = Obj("player", null, Node(50, 48).x, Node(50, 48).y);
        var mouse = go.AddComponent<GotoMouse>();
        mouse.hdPos1 = Obj("hdPos1", null, Node(47, 42).x, Node(47, 42).y).transform;
        mouse.hdPos2 = Obj("hdPos2", null, Node(43, 46).x, Node(43, 46).y).transform;
        mouse.hdPos3 = Obj("hdPos3", null, Node(52, 55).x, Node(52, 55).y).transform;
        mouse.hdPos4 = Obj("hdPos4", null, Node(56, 48).x, Node(56, 48).y).transform;
        mouse.hdPos5 = Obj("hdPos5", null, Node(44, 40).x, Node(44, 40).y).transform;
        mouse.posgoc = Obj("posgoc", null, Node(50, 48).x, Node(50, 48).y).transform;
        mouse.speed = 0.5f;
        DataLoader.Set(mouse, "objNhanvat", new[] { Character("boy"), Character("girl") });
        return go;
    }

    /// <summary>Four facings as skeletons and a shadow sprite last, as the movers expect.</summary>
    static GameObject Character(string name)
    {
        var root = EngineHost.Prefab(name);
        for (int i = 0; i < 4; i++)
        {
            var facing = Obj("facing" + i, root.transform);
            facing.AddComponent<SkeletonAnimation>().AnimationName = "stand";
            facing.AddComponent<MeshRenderer>();
            facing.SetActive(i == 2);
        }
        Obj("shadow", root.transform).AddComponent<SpriteRenderer>();
        return root;
    }

    static GameObject Npc(string name, Vector3 pos, int id)
    {
        var go = Obj(name, null, pos.x, pos.y);
        for (int i = 0; i < 4; i++)
        {
            var facing = Obj("facing" + i, go.transform);
            facing.AddComponent<SkeletonAnimation>().AnimationName = "stand";
            facing.AddComponent<MeshRenderer>();
        }
        Obj("shadow", go.transform).AddComponent<SpriteRenderer>();
        var move = go.AddComponent<NpcTargetMove>();
        Vector2[] zones = { new Vector2(44, 40), new Vector2(40, 44), new Vector2(52, 54), new Vector2(56, 46), new Vector2(36, 36) };
        move.targetMinX = (int)zones[id].x;
        move.targetMaxX = (int)zones[id].x + 6;
        move.targetMinY = (int)zones[id].y;
        move.targetMaxY = (int)zones[id].y + 6;
        return go;
    }

    GameManager GameManagerObject()
    {
        var go = Obj("GameManager");
        var gm = go.AddComponent<GameManager>();
        gm.sizeX = 100;
        gm.sizeZ = 100;
        gm.cellSize = 45;
        gm.W_H_RATE = 0.58f;
        gm.speed = 1;
        gm.speedNpc = 0.5f;
        gm.scaleNpc = 0.003f;
        var mouse = player.GetComponent<GotoMouse>();
        gm.hdPos1 = mouse.hdPos1;
        gm.hdPos2 = mouse.hdPos2;
        gm.hdPos3 = mouse.hdPos3;
        gm.hdPos4 = mouse.hdPos4;
        gm.hdPos5 = mouse.hdPos5;
        gm.objtext = Obj("text");
        DataLoader.Set(gm, "nhanvat", player);
        DataLoader.Set(gm, "npc", new[] { npcs[0], npcs[1], npcs[2], npcs[3] });
        return gm;
    }

    // ---------------------------------------------------------------- GameController and the main screen

    GameController GameControllerObject()
    {
        var go = Obj("GameController");
        var gc = go.AddComponent<GameController>();
        gc.dataNongSan = DataLoader.Asset<DataNongSan>("DataNongSan");
        gc.dataShop = DataLoader.Asset<DataShop>("DataShop");
        DataLoader.Fill(gc, "GameController");
        var target = gc.targetExp;
        Array.Resize(ref target, Util.maxLevel + 1);
        gc.targetExp = target;
        gc.myCamera = camera;

        var main = Obj("main", canvas).transform;
        txtLevel = Label(main, "txtLevel");
        txtExp = Label(main, "txtExp");
        txtGold = Label(main, "txtGold");
        txtGem = Label(main, "txtGem");
        DataLoader.Set(gc, "txtLevel", txtLevel);
        DataLoader.Set(gc, "txtExp", txtExp);
        DataLoader.Set(gc, "txtGold", txtGold);
        DataLoader.Set(gc, "txtGem", txtGem);
        DataLoader.Set(gc, "imgLoad", Obj("imgLoad", main).AddComponent<Image>());
        btnSetting = Btn(main, "btnSetting", gc.btnSettingClick);
        btnShop = Btn(main, "btnShop", gc.btnShopClick);
        btnReward = Btn(main, "btnReward", gc.btnRewardClick);
        btnTask = Btn(main, "btnTask", gc.btnTaskClick);
        btnNhiemvu = Btn(main, "btnNhiemvu", gc.btnNhiemvuClick);
        var buttons = new[] { btnSetting, btnShop, btnReward, btnTask, btnNhiemvu };
        foreach (var b in buttons) b.gameObject.AddComponent<BtnClickPlaySound>();
        DataLoader.Set(gc, "objMain", Array.ConvertAll(buttons, b => b.gameObject));
        var chamdo = new[] { Obj("chamdoShop", btnShop.transform), Obj("chamdoDaily", btnTask.transform) };
        // The red dots start hidden; the game shows them when there is something to see.
        foreach (var dot in chamdo) dot.SetActive(false);
        DataLoader.Set(gc, "chamdo", chamdo);
        DataLoader.Set(gc, "avatarCharacter", new[] { Obj("avatar0", main), Obj("avatar1", main) });
        DataLoader.Set(gc, "character", new[] { Obj("character0", main), Obj("character1", main) });
        DataLoader.Set(gc, "nhanvat", player);
        DataLoader.Set(gc, "player", player.transform);
        gc.posExp = txtExp.transform;
        gc.posKho = main;

        allObj = Obj("AllObj").transform;
        DataLoader.Set(gc, "tfInstanceAllObj", allObj);
        DataLoader.Set(gc, "tfOdatBandau", Anchor("tfOdatBandau", 46, 45));
        DataLoader.Set(gc, "tfCoixaygiobandau", Anchor("tfCoixaygiobandau", 53, 43));
        DataLoader.Set(gc, "tfCaychanh", Anchor("tfCaychanh", 44, 52));
        DataLoader.Set(gc, "tfConga", Anchor("tfConga", 50, 53));

        var follow = EngineHost.Prefab("objFollow");
        follow.tag = "objFollow";
        var sprite = Obj("sprite", follow.transform).AddComponent<SpriteRenderer>();
        var circle = follow.AddComponent<CircleCollider2D>();
        circle.radius = 0.2f;
        circle.isTrigger = true;
        follow.AddComponent<Rigidbody2D>();
        var followScript = follow.AddComponent<ObjFollow>();
        DataLoader.Set(followScript, "spr", sprite);
        // The prefab's own values: a follower is no tool and no feed until GameController says so.
        followScript.loai = EnumGame.LOAI.NULL;
        followScript.convat = EnumGame.CONVAT.NULL;
        DataLoader.Set(gc, "objFollow", follow);

        var moveBar = EngineHost.Prefab("cvMove");
        var moveButtons = Obj("buttons", moveBar.transform).transform;
        Btn(moveButtons, "btnYes", null);
        Btn(moveButtons, "btnNo", null);
        Btn(moveButtons, "btnRotate", null);
        var tool = EngineHost.Prefab("cvTool");
        var toolPanel = Obj("panel", tool.transform).transform;
        Obj("bg", toolPanel);
        Obj("tool", toolPanel).AddComponent<DragObj>();
        Label(toolPanel, "count").gameObject.SetActive(false);
        var text = EngineHost.Prefab("cvText");
        Label(Obj("panel", text.transform).transform, "text");
        DataLoader.Set(gc, "cvObj", new[] { moveBar, tool, TimerPrefab(), text });
        DataLoader.Set(gc, "objThuhoach", EngineHost.Prefab("objThuhoach"));
        DataLoader.Set(gc, "objRoihat", EngineHost.Prefab("objRoihat"));
        DataLoader.Set(gc, "objNhan", EngineHost.Prefab("objNhan"));
        DataLoader.Set(gc, "animMove", EngineHost.Prefab("animMove"));
        DataLoader.Set(gc, "infoItemNhamay", EngineHost.Prefab("infoItemNhamay"));
        DataLoader.Set(gc, "eff", Prefabs("eff", 7));
        DataLoader.Set(gc, "effEmoij", Prefabs("emoij", 3));
        DataLoader.Set(gc, "handHD", Prefabs("hand", 2));
        DataLoader.Set(gc, "objMay", Obj("may", canvas));
        var fade = Obj("mandem", canvas);
        fade.SetActive(false);
        DataLoader.Set(gc, "mandem", fade);
        gameController = gc;
        gc.dialog = Dialogs(gc);
        dialogs = gc.dialog;
        return gc;
    }

    GameObject[] Dialogs(GameController gc)
    {
        var setting = Dialog("dialogSetting");
        var settingControl = setting.AddComponent<DialogControl>();
        settingControl.dialogSetting = true;
        DataLoader.Set(settingControl, "animMusic", Obj("music", setting.transform).AddComponent<Animator>());
        DataLoader.Set(settingControl, "animSound", Obj("sound", setting.transform).AddComponent<Animator>());
        Lang(setting.transform, "SETTING");
        Lang(setting.transform, "Music");
        Lang(setting.transform, "Sound");
        btnMusic = Btn(setting.transform, "btnMusic", settingControl.btnMusicClick);
        btnSound = Btn(setting.transform, "btnSound", settingControl.btnSoundClick);
        Btn(setting.transform, "btnClose", settingControl.btnCloseClick);
        Btn(setting.transform, "btnExit", settingControl.btnExitClick);

        var exit = Dialog("dialogExit");
        var exitControl = exit.AddComponent<DialogControl>();
        Lang(exit.transform, "Do you want to exit game?");
        btnExit = Btn(exit.transform, "btnExit", gc.btnExitGameClick);
        Lang(btnExit.transform, "Exit");
        Btn(exit.transform, "btnClose", exitControl.btnCloseClick);

        var unlock = Dialog("dialogUnlock");
        var unlockPanel = Obj("panel", unlock.transform).transform;
        Lang(unlockPanel, "Use gems to open the box containing the product");
        Obj("icon", unlockPanel);
        Label(Btn(unlockPanel, "btnYes", null).transform, "price");
        Btn(unlock.transform, "btnClose", unlock.AddComponent<DialogControl>().btnCloseClick);

        dialogOrder = OrderDialog();
        return new[] { setting, dialogKho = KhoDialog(), ShopDialog(), dialogOrder, RewardDialog(), exit, DailyDialog(), unlock, LevelDialog() };
    }

    // ---------------------------------------------------------------- buildings

    Transform Anchor(string name, int x, int z)
    {
        var pos = Node(x, z);
        return Obj(name, null, pos.x, pos.y).transform;
    }

    /// <summary>
    /// A building of size x size cells: SmallHouse and SetOder on the root, the body as child 0,
    /// and (when clickable) a box over its footprint for taps and drops.
    /// </summary>
    static GameObject Building(GameObject root, string tag, int size, bool clickable)
    {
        root.tag = tag;
        Obj("body", root.transform);
        var house = root.AddComponent<SmallHouse>();
        house.sizeX = size;
        house.sizeZ = size;
        DataLoader.Set(house, "cellSize", 45);
        DataLoader.Set(house, "W_H_RATE", 0.58f);
        DataLoader.Set(house, "phaoHoa", EngineHost.Prefab("phaohoa"));
        if (clickable)
        {
            DataLoader.Set(house, "boxPolClick", Box(root, size * 0.7f, size * 0.4f, 0, size * 0.261f));
        }
        root.AddComponent<SetOder>();
        return root;
    }

    static GameObject PlotPrefab(string tag, EnumGame.LOAICAY loai)
    {
        var root = Building(EngineHost.Prefab(tag), tag, 2, true);
        var house = root.GetComponent<SmallHouse>();
        house.loaiCay = loai;
        var body = root.transform.GetChild(0);
        Obj("ground", body);
        for (int i = 1; i <= 4; i++)
        {
            float cx = (i - 1) % 2, cz = (i - 1) / 2;
            var plot = Obj("plot" + i, body, (cx - cz) * 0.45f, (cx + cz + 1) * 0.261f, -0.01f);
            plot.AddComponent<SpriteRenderer>();
            Box(plot, 0.45f, 0.26f);
            var crop = Obj("crop", plot.transform).AddComponent<SpriteRenderer>();
            plot.AddComponent<AudioSource>().clip = new AudioClip("tuoicay");
            var odat = plot.AddComponent<OdatControll>();
            odat.idCay = i;
            DataLoader.Set(odat, "smallHouse", house);
            DataLoader.Set(odat, "anhCay", crop);
        }
        return root;
    }

    static GameObject TreePrefab(string tag, EnumGame.LOAICAYLAUNAM loai, int idSp)
    {
        var root = Building(EngineHost.Prefab(tag), tag, 2, true);
        var body = root.transform.GetChild(0);
        Obj("shadow", body).AddComponent<SpriteRenderer>();
        var tree = Obj("tree", body).AddComponent<SpriteRenderer>();
        Obj("fruit", body).AddComponent<SpriteRenderer>();
        Obj("sleeping", root.transform);
        root.AddComponent<AudioSource>().clip = new AudioClip("tuoicay");
        var cay = root.AddComponent<CaylaunamControll>();
        cay.loaiCay = loai;
        cay.idSp = idSp;
        cay.anhCay = tree;
        return root;
    }

    /// <summary>The factory panel is child 1: products (child 0 of its panel) and the make queue (child 1).</summary>
    static GameObject FactoryPrefab(string tag, int idStartSP, int count, GameObject collect)
    {
        var root = Building(EngineHost.Prefab(tag), tag, 3, true);
        var nhamay = root.AddComponent<NhamayControll>();
        nhamay.idStartSP = idStartSP;
        var panelRoot = Obj("cvSanxuat", root.transform, 0, 2.5f);
        var panel = Obj("panel", panelRoot.transform).transform;
        var items = Obj("items", panel, -2.5f, 0).transform;
        for (int i = 0; i < count; i++)
        {
            int id = i;
            var item = Btn(items, "item" + i, () => nhamay.btnItemNhamayClick(id)).gameObject;
            item.transform.localPosition = new Vector3(-0.8f * i, 0, 0);
            item.AddComponent<Image>();
            item.AddComponent<DragObj>().nhamayControll = nhamay;
            Obj("lock", item.transform);
        }
        var make = Obj("make", panel, 2, 0).transform;
        var making = Obj("slot0", make).transform;
        making.gameObject.AddComponent<Image>();
        Obj("icon", making).AddComponent<Image>();
        Obj("load", making).AddComponent<Image>();
        Label(making, "time");
        Label(Btn(making, "btnGem", nhamay.btnBuyKcpt).transform, "gem");
        for (int i = 1; i <= 4; i++)
        {
            int id = i;
            var slot = Btn(make, "slot" + i, () => nhamay.btnItemMakeClick(id)).gameObject;
            slot.transform.localPosition = new Vector3(0.8f * i, 0, 0);
            slot.AddComponent<Image>();
            Label(slot.transform, "price");
            Obj("icon", slot.transform).AddComponent<Image>();
            Box(slot, 0.6f, 0.6f);
            DataLoader.Set(slot.AddComponent<VaChamItemake>(), "nhamayControll", nhamay);
        }
        var close = Obj("closeArea", panelRoot.transform, 0, 0, -50);
        Box(close, 60, 60);
        DataLoader.Set(close.AddComponent<MouseDownCloseNhamay>(), "nhamayControll", nhamay);
        panelRoot.SetActive(false);
        DataLoader.Set(nhamay, "objChothuhoach", collect);
        DataLoader.Set(nhamay, "objSleeping", Obj("sleeping", root.transform));
        DataLoader.Set(nhamay, "spUnlockItemMake", DataLoader.Sprite("slot_unlocked"));
        return root;
    }

    /// <summary>The bubble of finished goods over a factory: six taps that collect.</summary>
    static GameObject CollectPrefab()
    {
        var root = EngineHost.Prefab("chothuhoach");
        var list = Obj("list", Obj("panel", root.transform).transform).transform;
        for (int i = 0; i < 6; i++)
        {
            var item = Obj("good" + i, list, -1 + 0.4f * i, 1.5f);
            Box(item, 0.38f, 0.38f);
            item.AddComponent<MouseDownThuhoach>();
            Obj("icon", item.transform).AddComponent<Image>();
            item.SetActive(false);
        }
        return root;
    }

    /// <summary>The animal is the body (child 0), which carries ConvatControll and the collider.</summary>
    static GameObject AnimalPrefab(string tag, EnumGame.CONVAT loai, int idSp)
    {
        var root = Building(EngineHost.Prefab(tag), tag, 2, false);
        var body = root.transform.GetChild(0).gameObject;
        body.transform.localPosition = new Vector3(0, 0.52f, 0);
        Box(body, 1.2f, 0.8f);
        body.AddComponent<Animator>();
        Obj("shadow", body.transform).AddComponent<SpriteRenderer>();
        var sleeping = Obj("sleeping", body.transform);
        Obj("zzz", sleeping.transform).AddComponent<SpriteRenderer>();
        Obj("sprite", body.transform).AddComponent<SpriteRenderer>();
        var skeleton = Obj("skeleton", body.transform);
        var spine = Obj("spine", skeleton.transform);
        spine.AddComponent<MeshRenderer>();
        var chothuhoach = Obj("chothuhoach", body.transform, 0, 0.8f);
        var take = Obj("take", chothuhoach.transform);
        Box(take, 0.5f, 0.5f);
        take.AddComponent<MouseDownThuhoach>();
        chothuhoach.SetActive(false);
        var thucan = Obj("thucan", body.transform);
        thucan.SetActive(false);
        var convat = body.AddComponent<ConvatControll>();
        convat.loaiVat = loai;
        convat.idSp = idSp;
        DataLoader.Set(convat, "skeletonAnimation", spine.AddComponent<SkeletonAnimation>());
        DataLoader.Set(convat, "objChothuhoach", chothuhoach);
        DataLoader.Set(convat, "objSleeping", sleeping);
        DataLoader.Set(convat, "objThucan", thucan);
        DataLoader.Set(convat, "smallHouse", root.GetComponent<SmallHouse>());
        return root;
    }

    OrderControll OrderHouse()
    {
        var pos = Node(40, 40);
        var go = Building(Obj("nhaorder", null, pos.x, pos.y), "nhaorder", 3, true);
        var body = go.transform.GetChild(0);
        for (int i = 0; i < 3; i++) Obj("part" + i, body);
        var board = Obj("board", body).transform;
        var balloon = Obj("khicau", body, 0, 2.5f);
        var order = go.AddComponent<OrderControll>();
        var spOrderShow = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            spOrderShow[i] = Obj("order" + i, board);
            Obj("ready", spOrderShow[i].transform);
        }
        DataLoader.Set(order, "spOrderShow", spOrderShow);
        DataLoader.Set(order, "animKhicau", balloon.AddComponent<Animator>());
        DataLoader.Set(order, "khicau", balloon.transform);
        var panel = dialogOrder.transform.GetChild(0);
        var arBtnOrder = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            int id = i;
            arBtnOrder[i] = Btn(panel.GetChild(5), "btnOrder" + i, () => order.btnOrderClick(id)).gameObject;
            arBtnOrder[i].AddComponent<Animator>();
            Label(Obj("gold", arBtnOrder[i].transform).transform, "txt");
            Label(Obj("exp", arBtnOrder[i].transform).transform, "txt");
            Obj("ready", arBtnOrder[i].transform);
        }
        DataLoader.Set(order, "arBtnOrder", arBtnOrder);
        var itemOrders = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            itemOrders[i] = Obj("item" + i, panel.GetChild(3));
            Obj("icon", itemOrders[i].transform).AddComponent<Image>();
            Label(itemOrders[i].transform, "have");
            Label(itemOrders[i].transform, "need");
        }
        DataLoader.Set(order, "itemOrders", itemOrders);
        DataLoader.Set(order, "txtGold", panel.GetChild(1).GetComponent<Text>());
        DataLoader.Set(order, "txtExp", panel.GetChild(2).GetComponent<Text>());
        DataLoader.Set(order, "dialogOrder", dialogOrder);
        btnSend = Btn(panel.GetChild(7), "btnSend", order.btnSendClick);
        Lang(btnSend.transform, "SEND");
        btnDeleteOrder = Btn(panel.GetChild(6), "btnDelete", order.btnDeleteOrder);
        btnCloseOrder = Btn(dialogOrder.transform, "btnClose", () => order.btnCloserOrderClick(dialogOrder));
        return order;
    }

    /// <summary>The order dialog's panel: 1 gold, 2 exp, 3 items, 5 order buttons, 6 delete, 7 send.</summary>
    GameObject OrderDialog()
    {
        var dialog = Dialog("dialogOrder");
        var panel = Obj("panel", dialog.transform).transform;
        Lang(panel, "ORDERS");
        Label(panel, "txtGold");
        Label(panel, "txtExp");
        Obj("items", panel);
        Obj("title", panel);
        Obj("orders", panel);
        Obj("delete", panel);
        Obj("send", panel);
        return dialog;
    }

    GameObject Warehouse(string tag, Vector3 pos, int id)
    {
        var go = Building(Obj(tag, null, pos.x, pos.y), tag, 3, true);
        var body = go.transform.GetChild(0);
        for (int i = 0; i < 5; i++) Obj("part" + i, body);
        var show = go.AddComponent<MouseDownShowDialog>();
        DataLoader.Set(show, "dialog", dialogKho);
        DataLoader.Set(show, "id", id);
        return go;
    }

    // ---------------------------------------------------------------- dialogs

    GameObject ShopDialog()
    {
        var dialog = Dialog("dialogShop");
        var shop = dialog.AddComponent<ShopControll>();
        Btn(dialog.transform, "btnClose", dialog.AddComponent<DialogControl>().btnCloseClick);
        int[] counts = { 10, 8, 5, 6 };
        var icons = new Image[4];
        var bgrs = new Image[4];
        var tabs = new GameObject[4];
        for (int t = 0, id = 0; t < 4; t++)
        {
            int tab = t;
            var button = Btn(dialog.transform, "tab" + t, () => shop.btnTabClick(tab));
            bgrs[t] = button.gameObject.AddComponent<Image>();
            icons[t] = Obj("icon", button.transform).AddComponent<Image>();
            tabs[t] = Obj("scroll" + t, dialog.transform);
            tabs[t].AddComponent<ScrollRect>();
            var content = Obj("content", Obj("viewport", tabs[t].transform).transform).transform;
            for (int i = 0; i < counts[t]; i++, id++)
            {
                int item = id;
                var go = Btn(content, "item" + id.ToString("00"), () => shop.btnItemShopClick(item)).gameObject;
                Obj("icon", go.transform).AddComponent<Image>();
                Label(go.transform, "name");
                Label(go.transform, "price");
                Obj("lock", go.transform);
                Label(go.transform, "count");
                go.AddComponent<LevelSortItemShop>().idShop = id;
            }
        }
        DataLoader.Set(shop, "imgIconTab", icons);
        DataLoader.Set(shop, "imgBgrTab", bgrs);
        DataLoader.Set(shop, "spIconTabOn", Sprites("tab_icon_on", 4));
        DataLoader.Set(shop, "spIconTabOff", Sprites("tab_icon_off", 4));
        DataLoader.Set(shop, "spTabOn", DataLoader.Sprite("tab_on"));
        DataLoader.Set(shop, "spTabOff", DataLoader.Sprite("tab_off"));
        DataLoader.Set(shop, "scrollTab", tabs);
        DataLoader.Set(shop, "tfInstanceAllObj", allObj);
        DataLoader.Set(shop, "txtGold", Label(dialog.transform, "txtGold"));
        DataLoader.Set(shop, "txtGem", Label(dialog.transform, "txtGem"));
        return dialog;
    }

    GameObject RewardDialog()
    {
        var dialog = Dialog("dialogReward");
        var reward = dialog.AddComponent<RewardControll>();
        Lang(dialog.transform, "REWARDS");
        Btn(dialog.transform, "btnClose", dialog.AddComponent<DialogControl>().btnCloseClick);
        for (int i = 0; i < 3; i++)
        {
            int id = i;
            Btn(dialog.transform, "btnPick" + i, () => reward.btnRewarClick(id));
        }
        DataLoader.Set(reward, "txtGold", Label(dialog.transform, "txtGold"));
        DataLoader.Set(reward, "txtGem", Label(dialog.transform, "txtGem"));
        DataLoader.Set(reward, "txtVP", Label(dialog.transform, "txtVP"));
        DataLoader.Set(reward, "txtGoldMain", Label(dialog.transform, "txtGoldMain"));
        DataLoader.Set(reward, "txtGemMain", Label(dialog.transform, "txtGemMain"));
        dialogNhanthuong = Dialog("dialogNhanthuong");
        var panel = Obj("panel", dialogNhanthuong.transform).transform;
        Lang(panel, "GIFT");
        Obj("light", panel);
        Label(Obj("reward", panel).transform, "count").transform.parent.gameObject.AddComponent<Image>();
        Lang(Btn(panel, "btnReceive", () => reward.btnReceviClick(dialogNhanthuong)).transform, "RECEIVE");
        DataLoader.Set(reward, "dialogNhanthuong", dialogNhanthuong);
        return dialog;
    }

    GameObject LevelDialog()
    {
        var dialog = Dialog("dialogLevelUp");
        var level = dialog.AddComponent<LevelUpControll>();
        Lang(dialog.transform, "LEVEL UP");
        DataLoader.Set(level, "txtLv", Label(dialog.transform, "txtLv"));
        var group = Obj("group", dialog.transform);
        var items = new GameObject[8];
        for (int i = 0; i < items.Length; i++) items[i] = Obj("item" + i, dialog.transform);
        DataLoader.Set(level, "itemRewards", items);
        DataLoader.Set(level, "dataLevel", DataLoader.Asset<DataLevel>("DataLevel"));
        var reward1 = Label(group.transform, "reward1").gameObject;
        Obj("icon", reward1.transform).AddComponent<Image>();
        var reward2 = Label(group.transform, "reward2").gameObject;
        Obj("icon", reward2.transform).AddComponent<Image>().sprite = gameController.iconGem;
        DataLoader.Set(level, "iconReward1", reward1);
        DataLoader.Set(level, "iconReward2", reward2);
        DataLoader.Set(level, "iconGold", gameController.iconGold);
        DataLoader.Set(level, "iconGem", gameController.iconGem);
        DataLoader.Set(level, "groupReward", group);
        Btn(dialog.transform, "btnClose", level.btnCloseDialogLevelUpClick);
        return dialog;
    }

    /// <summary>The warehouse dialog: two tabs, the rows of stored goods, used/capacity and the upgrade.</summary>
    GameObject KhoDialog()
    {
        var dialog = Dialog("dialogKho");
        var kho = dialog.AddComponent<KhoControll>();
        DataLoader.Fill(kho, "KhoControll");
        Btn(dialog.transform, "btnClose", dialog.AddComponent<DialogControl>().btnCloseClick);
        var tabOn = new GameObject[2];
        string[] names = { "MATERIALS", "PRODUCTS" };
        for (int i = 0; i < 2; i++)
        {
            int tab = i;
            var button = Btn(dialog.transform, "tab" + i, () => kho.btnTabClick(tab));
            Lang(button.transform, names[i]);
            tabOn[i] = Obj("on", button.transform);
        }
        DataLoader.Set(kho, "tabOn", tabOn);
        var row = EngineHost.Prefab("itemKho");
        row.AddComponent<ItemKho>();
        Obj("icon", row.transform).AddComponent<Image>();
        Label(row.transform, "count");
        DataLoader.Set(kho, "itemKho", row);
        DataLoader.Set(kho, "content", Obj("content", dialog.transform).transform);
        DataLoader.Set(kho, "txtNoMaterials", Lang(dialog.transform, "No Materials").gameObject);
        DataLoader.Set(kho, "txtSlKho", Label(dialog.transform, "txtSlKho"));
        Lang(dialog.transform, "Use gems to upgrade warehouses");
        var upgrade = Btn(dialog.transform, "btnUpgrade", kho.btnNangcapClick);
        Lang(upgrade.transform, "UPGRADE");
        DataLoader.Set(kho, "txtGemNangcap", Label(upgrade.transform, "gem"));
        return dialog;
    }

    /// <summary>
    /// The daily dialog, one for both tabs: its panel (child 0) holds the tab buttons, the tasks
    /// (child 2) and the gift calendar (child 3, whose child 0 lists the eight days).
    /// </summary>
    GameObject DailyDialog()
    {
        var dialog = Dialog("dialogDaily");
        var task = dialog.AddComponent<DailyTaskControll>();
        var gift = dialog.AddComponent<DailyGiftControll>();
        DataLoader.Fill(task, "DailyTaskControll");
        DataLoader.Fill(gift, "DailyGiftControll");
        var panel = Obj("panel", dialog.transform).transform;
        Btn(dialog.transform, "btnClose", dialog.AddComponent<DialogControl>().btnCloseClick);
        Lang(Btn(panel, "tabTask", () => gift.btnTabClick(0)).transform, "DAILY TASK");
        Lang(Btn(panel, "tabGift", () => gift.btnTabClick(1)).transform, "DAILY GIFT");
        var tasks = Obj("tasks", panel).transform;
        var days = Obj("gifts", panel).transform;
        var items = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            items[i] = Obj("task" + i, tasks);
            Label(items[i].transform, "name");
            Label(items[i].transform, "count");
            Label(items[i].transform, "points");
            Obj("done", items[i].transform);
        }
        var boxes = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            int id = i;
            boxes[i] = Btn(tasks, "box" + i, () => task.btnBoxClick(id)).gameObject;
            Lang(boxes[i].transform, "Reward:");
            Obj("takeable", boxes[i].transform);
            Lang(boxes[i].transform, "Recevied");
        }
        DataLoader.Set(task, "itemTasks", items);
        DataLoader.Set(task, "boxes", boxes);
        DataLoader.Set(task, "txtPts", Label(tasks, "txtPts"));
        var list = Obj("days", days).transform;
        for (int i = 0; i < 8; i++)
        {
            int day = i;
            var item = Btn(list, "day" + i, () => gift.btnNhanQuaClick(day)).transform;
            item.localPosition = new Vector3(-1.75f + 0.5f * i, 0, 0);
            Obj("icon", item).AddComponent<Image>();
            Label(item, "amount");
            Obj("taken", item);
            Obj("today", item);
        }
        DataLoader.Set(gift, "tabs", new[] { tasks.gameObject, days.gameObject });
        DataLoader.Set(gift, "listNgay", list);
        DataLoader.Set(gift, "dailyTask", task);
        return dialog;
    }

    /// <summary>The quest panel (always shown, it carries NhiemvuControll) and the quest dialog.</summary>
    void QuestObjects()
    {
        questPanel = Obj("questPanel", canvas);
        var quest = questPanel.AddComponent<NhiemvuControll>();
        DataLoader.Fill(quest, "NhiemvuControll");
        DataLoader.Set(quest, "txtName", Label(questPanel.transform, "txtName"));
        DataLoader.Set(quest, "imgIcon", Obj("icon", questPanel.transform).AddComponent<Image>());
        DataLoader.Set(quest, "txtTiendo", new[] { Label(questPanel.transform, "build"), Label(questPanel.transform, "harvest"), Label(questPanel.transform, "sell") });
        var tick = Obj("tick", questPanel.transform);
        tick.SetActive(false);
        dialogInforNv = Dialog("dialogInforNv");
        Btn(dialogInforNv.transform, "btnClose", dialogInforNv.AddComponent<DialogControl>().btnCloseClick);
        Lang(Btn(dialogInforNv.transform, "btnComplete", quest.btnHoanthanhClick).transform, "COMPLETE MISSION");
        DataLoader.Set(quest, "imgTick", tick);
        DataLoader.Set(quest, "dialogInforNv", dialogInforNv);
        DataLoader.Set(gameController, "imgTick", tick);
        DataLoader.Set(gameController, "dialogInforNv", dialogInforNv);
        DataLoader.Set(gameController, "animNhiemvu", questPanel.AddComponent<Animator>());
    }

    /// <summary>The timer pop-up (GameController's cvObj[2]).</summary>
    static GameObject TimerPrefab()
    {
        var root = EngineHost.Prefab("cvTime");
        var panel = Obj("panel", root.transform).transform;
        var timer = root.AddComponent<DonghoGame>();
        DataLoader.Set(timer, "txtName", Label(panel, "name"));
        DataLoader.Set(timer, "txtTime", Label(panel, "time"));
        var gem = Btn(panel, "btnGem", null);
        DataLoader.Set(timer, "btnGem", gem);
        DataLoader.Set(timer, "txtGem", Label(gem.transform, "gem"));
        return root;
    }

    static SoundController SoundObject()
    {
        var go = Obj("SoundController");
        var sound = go.AddComponent<SoundController>();
        var musics = new AudioClip[2];
        for (int i = 0; i < musics.Length; i++) musics[i] = new AudioClip("music" + i);
        var sounds = new AudioClip[25];
        for (int i = 0; i < sounds.Length; i++) sounds[i] = new AudioClip("sound" + i);
        DataLoader.Set(sound, "musics", musics);
        DataLoader.Set(sound, "sounds", sounds);
        DataLoader.Set(sound, "audioMusic", Obj("music", go.transform).AddComponent<AudioSource>());
        DataLoader.Set(sound, "audioSound", Obj("sounds", go.transform).AddComponent<AudioSource>());
        return sound;
    }

    void Tutorial()
    {
        var go = Obj("Noichuyen", canvas);
        var talk = go.AddComponent<Noichuyen>();
        var playerTalk = Btn(go.transform, "playerTalk", talk.btnPlayerTalkClick).gameObject;
        var npcTalk = Btn(go.transform, "npcTalk", talk.btnNpcTalkClick).gameObject;
        btnPlayerTalk = playerTalk.GetComponent<Button>();
        btnNpcTalk = npcTalk.GetComponent<Button>();
        // Child 0, which setActiveNpc leaves alone, holds the line; children 1-5 are the portraits.
        var bubble = Obj("bubble", npcTalk.transform);
        for (int i = 1; i <= 5; i++) Obj("portrait" + i, npcTalk.transform);
        playerTalk.SetActive(false);
        npcTalk.SetActive(false);
        DataLoader.Set(talk, "playerTalk", playerTalk);
        DataLoader.Set(talk, "npcTalk", npcTalk);
        DataLoader.Set(talk, "txtPlayerTalk", Label(playerTalk.transform, "txt"));
        DataLoader.Set(talk, "txtNpcTalk", Label(bubble.transform, "txt"));
        hdThuhoach = Dialog("hdThuhoach");
        Lang(hdThuhoach.transform, "Harvest");
        Lang(Btn(hdThuhoach.transform, "btnContinue", () => talk.btnContinue(hdThuhoach)).transform, "Continue");
        hdTrongcay = Dialog("hdTrongcay");
        Lang(hdTrongcay.transform, "Plant tree");
        Lang(Btn(hdTrongcay.transform, "btnContinue", () => talk.btnContinue(hdTrongcay)).transform, "Continue");
        DataLoader.Set(talk, "hdThuhoach", hdThuhoach);
        DataLoader.Set(talk, "hdTrongcay", hdTrongcay);
        DataLoader.Set(talk, "avatarNhanvat", new[] { Obj("avatar0", playerTalk.transform), Obj("avatar1", playerTalk.transform) });
        DataLoader.Set(talk, "objNpc", npcs);
        DataLoader.Set(talk, "player", player);
        DataLoader.Set(talk, "effNoichuyen", EngineHost.Prefab("effNoichuyen"));
        DataLoader.Set(talk, "dialogDailyGif", dialogs[6]);
    }

    // ---------------------------------------------------------------- helpers

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent);
        }
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>A dialog: inactive until opened, with the Animator that closeDialog plays.</summary>
    GameObject Dialog(string name)
    {
        var go = Obj(name, canvas);
        go.AddComponent<Animator>();
        go.SetActive(false);
        return go;
    }

    static Text Label(Transform parent, string name, string text = "")
    {
        var label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>A label that LanguageControll translates when its panel opens.</summary>
    static Text Lang(Transform parent, string text)
    {
        var label = Label(parent, text, text);
        label.gameObject.AddComponent<LanguageControll>();
        return label;
    }

    static Button Btn(Transform parent, string name, UnityAction onClick)
    {
        var button = Obj(name, parent).AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    static PolygonCollider2D Box(GameObject go, float w, float h, float ox = 0, float oy = 0)
    {
        var box = go.AddComponent<PolygonCollider2D>();
        box.size = new Vector2(w, h);
        box.offset = new Vector2(ox, oy);
        return box;
    }

    static GameObject[] Prefabs(string name, int count)
    {
        var prefabs = new GameObject[count];
        for (int i = 0; i < count; i++) prefabs[i] = EngineHost.Prefab(name + i);
        return prefabs;
    }

    static Sprite[] Sprites(string name, int count)
    {
        var sprites = new Sprite[count];
        for (int i = 0; i < count; i++) sprites[i] = DataLoader.Sprite(name + i);
        return sprites;
    }
}
