/*
 * Runs one production building. It keeps a queue of product ids in production and a list of
 * finished ones. Both are saved through PlayerPrefsController under this object's tag and
 * idNhamay, along with the start time of the queue's head item. Start reloads them and catches up
 * on time spent away. A matching ingredient drag enqueues a product through vachamThemSX.
 * ptSanpham then drives a one-second coroutine that moves each finished head into the finished
 * list. A tap opens the production panel when idle, or hands waiting goods to the warehouse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

public class NhamayControll : MonoBehaviour {
    public int idNhamay;
    public int idStartSP;
    [SerializeField]
    private Sprite spUnlockItemMake;
    [SerializeField]
    private GameObject objChothuhoach;
    [SerializeField]
    private GameObject objSleeping;

    /// <summary>
    /// Either "null", meaning nothing waits to be collected and a tap opens the panel, or
    /// "thuhoach", meaning goods wait and a tap collects them.
    /// </summary>
    private string trangthai = "null";
    private GameObject cvSanxuat;
    private Transform tfItemNhamay;
    private Transform tfItemMake;
    private DataNongSan dataNongSan;
    private Animator animNhamay;

    /// <summary>
    /// Head slot of the make row, child 0 of tfItemMake. Its children 0 to 3 are the icon, the
    /// progress fill, the time text and a holder of the gem price text.
    /// </summary>
    private Transform itemmake;
    private int idMaking;
    private Image itemmake_icon;
    private Image itemmake_imgLoad;
    private Text itemmake_time;
    private Text itemmake_gem;
    /// <summary>
    /// Queued product ids: index 0 is the one counting down, and the rest show as waiting icons in
    /// the later slots.
    /// </summary>
    private List<int> listMake;
    /// <summary>
    /// Finished product ids waiting to be collected.
    /// </summary>
    private List<int> listHoanthanh;
    /// <summary>
    /// Pointer world position and time at press, compared on release to tell a tap from a drag.
    /// </summary>
    private Vector3 vitricu;
    private float mouseTime;
    /// <summary>
    /// Seconds left on the head item, counted down once a second by chayPtSP.
    /// </summary>
    public int timeClock;
    /// <summary>
    /// Saved start time of the head item; timeDachay is the seconds elapsed since it.
    /// </summary>
    public int timeStart;
    public int timeDachay;
    private bool checkThuhoach;
    private GameObject objInstance;
    // The running countdown, the only coroutine that starting a product stops.
    private IEnumerator chay;

    // Start is called before the first frame update
    void Start() {
        dataNongSan = GameController.instance.dataNongSan;
        // Child 1 of the building is the production canvas. Its first child holds the product
        // buttons at child 0 and the make row at child 1.
        cvSanxuat = gameObject.transform.GetChild(1).gameObject;
        tfItemNhamay = cvSanxuat.transform.GetChild(0).GetChild(0);
        tfItemMake = cvSanxuat.transform.GetChild(0).GetChild(1);

        animNhamay = transform.GetChild(0).GetComponent<Animator>();

        itemmake = tfItemMake.GetChild(0);
        listMake = PlayerPrefsController.getList(Util.listmake, tag, idNhamay);
        listHoanthanh = PlayerPrefsController.getList(Util.listhoanthanh, tag, idNhamay);
        // getItemMake must run before loadCVSanxuat and loadListMake, which write to the cached
        // head slot components.
        getItemMake();
        loadCVSanxuat();
        loadListMake();
        // trangthai is still "null" here only when loadListMake found no finished goods.
        if (trangthai == "null") {
            objSleeping.SetActive(true);
        }
    }

    public void OnMouseDown() {
        if (!EventSystem.current.IsPointerOverGameObject() && !Util.showPanel) {
            vitricu = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mouseTime = Time.time;
        }
    }

    public void OnMouseUp() {
        // A tap counts only with no panel open and no UI under the pointer. The pointer must also
        // move under 0.2 world units within 0.2 seconds.
        if (!Util.showPanel && !Util.checkInstance && !Util.checkDiChuyen && !EventSystem.current.IsPointerOverGameObject() &&
            Vector3.Distance(vitricu, Camera.main.ScreenToWorldPoint(Input.mousePosition)) < 0.2f && (Time.time - mouseTime) < 0.2f) {
            // Outside tutorial mode a tap opens the panel when idle or collects waiting goods.
            if (!PlayerPrefsController.getHuongdan()) {
                if (trangthai == "null") {
                    showCanvasSanxuat();
                } else if (trangthai == "thuhoach") {
                    thuhoach();
                }
            }
            // In tutorial mode only the step where Util.vitri is 11 reacts: it collects the goods
            // and moves the talk on.
            if (PlayerPrefsController.getHuongdan()) {
                GameController.instance.destroyObjInstance();
                if (Util.vitri == 11) {
                    thuhoach();
                    Noichuyen.instance.talk8();
                }
            }
        }
    }

    public void btnItemNhamayClick(int id) {
        if (!PlayerPrefsController.getHuongdan()) {
            SoundController.instance._playSound(0);
            // Child 0 of each product button is its lock overlay. Unlocked products show their
            // info and locked ones show the level needed.
            if (!tfItemNhamay.GetChild(id).GetChild(0).gameObject.activeInHierarchy) {
                GameController.instance.instanceInfoItemNhamay(tfItemNhamay.GetChild(id).transform.position, idStartSP + id);
            } else {
                int unlock = GameController.instance.dataNongSan.data[idStartSP + id].levelUnlock;
                GameController.instance.showObjText(tfItemNhamay.GetChild(id).transform.position, Util.checkLanguage() ? "Mở khóa cấp " + unlock : "Unlock level " + unlock, true);
            }
        }
    }

    public void btnItemMakeClick(int id) {
        if (!PlayerPrefsController.getHuongdan()) {
            SoundController.instance._playSound(0);
            GameController.instance.destroyObjInstance();
            // Only the next buyable slot has child 0 active, since it carries the price text.
            // Clicks on already unlocked slots open nothing.
            if (tfItemMake.GetChild(id).GetChild(0).gameObject.activeInHierarchy) {
                GameController.instance.dialog[7].SetActive(true);
                GameController.instance.dialog[7].transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().text = "-" + GameController.instance.getGemUnlockItemMake(gameObject);
                // Listeners are cleared first so the shared dialog's Yes button unlocks only for
                // this building, not for every one clicked before.
                GameController.instance.dialog[7].transform.GetChild(0).GetChild(2).GetComponent<Button>().onClick.RemoveAllListeners();
                GameController.instance.dialog[7].transform.GetChild(0).GetChild(2).GetComponent<Button>().onClick.AddListener(() => {
                    GameController.instance.btnYesUnlockItemMakeClick(gameObject);
                });
            }
        }
    }

    public void btnBuyKcpt() {
        // The price is read from the current remaining time before anything changes; see getKcpt.
        int gem = getKcpt();
        GameController.instance.destroyObjInstance();
        if (gem <= PlayerPrefsController.getGem()) {
            PlayerPrefsController.exceptGem(gem);
            GameController.instance.instanceObjTru(Util.centerCamera(), GameController.instance.iconGem, gem, Util.checkLanguage() ? "đá quý" : "gem");
            // The head item finishes at once. A next queued item starts with a start time of now,
            // and an empty queue stores 0.
            sinhthuhoach();
            if(listMake.Count > 0) {
                PlayerPrefsController.setTimeStartList(tag, idNhamay, Util.timeNow());
                ptSanpham(listMake[0]);
            } else {
                PlayerPrefsController.setTimeStartList(tag, idNhamay, 0);
            }
            
        } else {
            GameController.instance.showObjText(Util.centerCamera(), Util.checkLanguage() ? "Không đủ đá quý" : "Not enough gem", true);
        }
        if (PlayerPrefsController.getHuongdan()) {
            if (Util.vitri == 10) {
                closeCVsanxuat();
                Noichuyen.instance.talk7();
            }
        }
    }

    /// <summary>
    /// Catches up on time passed while the game was closed by adding each queued item's duration to
    /// the saved start time. Items ending no later than now are finished, and the start moves to
    /// their end. The first unfinished item keeps its real start. For example, take start 1000,
    /// durations 60 and 120, and now 1100. The first item ends at 1060 and is finished. The second
    /// would end at 1180, so 40 seconds have run and the start saved is 1100 - 40 = 1060.
    /// </summary>
    private void loadListMake() {
        int count = 0;
        if (listMake.Count > 0) {
            int timeStartList = PlayerPrefsController.getTimeStartList(tag, idNhamay);
            int songay = 0;
            int tdls = 0;
            for (int i = 0; i < listMake.Count; i++) {
                timeStartList += dataNongSan.data[listMake[i]].timept;
                if (timeStartList <= Util.timeNow()) {
                    count++;
                    listHoanthanh.Add(listMake[i]);
                    PlayerPrefsController.saveList(Util.listhoanthanh, tag, idNhamay, listHoanthanh);
                    PlayerPrefsController.setTimeStartList(tag, idNhamay, timeStartList);
                } else {
                    songay = timeStartList - Util.timeNow();
                    tdls = dataNongSan.data[listMake[i]].timept - songay;
                    PlayerPrefsController.setTimeStartList(tag, idNhamay, Util.timeNow() - tdls);
                    break;
                }
            }
        }
        // Finished items are removed from the front only after the walk, because the loop above
        // reads listMake by position.
        for (int j = 0; j < count; j++) {
            if(listMake.Count > 0) {
                listMake.RemoveAt(0);
                PlayerPrefsController.saveList(Util.listmake, tag, idNhamay, listMake);
            }
        }
        if (listHoanthanh.Count > 0) {
            sinhObjChothuhoach(listHoanthanh);
        }
        if (listMake.Count > 0) {
            ptSanpham(listMake[0]);
        }
    }

    /// <summary>
    /// Rebuilds the panel from the player's level, the unlock count and the queue. Products above
    /// the level get the locked icon and an active overlay. The others get their id written into
    /// DragObj, so a drag knows which product it carries.
    /// </summary>
    public void loadCVSanxuat() {
        for (int i = 0; i < tfItemNhamay.childCount; i++) {
            if (dataNongSan.data[idStartSP + i].levelUnlock > PlayerPrefsController.getLevel()) {
                tfItemNhamay.GetChild(i).GetComponent<Image>().sprite = dataNongSan.data[idStartSP + i].icon_lock;
                tfItemNhamay.GetChild(i).transform.GetChild(0).gameObject.SetActive(true);
            } else {
                tfItemNhamay.GetChild(i).GetComponent<DragObj>().idSPNhamay = idStartSP + i;
                tfItemNhamay.GetChild(i).GetComponent<Image>().sprite = dataNongSan.data[idStartSP + i].icon;
                tfItemNhamay.GetChild(i).transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        // Make row layout: child 0 is the running item and children 1 to count are unlocked queue
        // slots. Child count+1, shown only while fewer than 4 are unlocked, carries the unlock
        // price.
        int count = PlayerPrefsController.getUnlockItemMake(tag, idNhamay);
        for (int i = 1; i < tfItemMake.childCount; i++) {
            tfItemMake.GetChild(i).gameObject.SetActive(false);
        }
        for (int i = 0; i < count; i++) {
            tfItemMake.GetChild(i + 1).gameObject.SetActive(true);
            tfItemMake.GetChild(i + 1).GetComponent<Button>().enabled = false;
            tfItemMake.GetChild(i + 1).GetChild(0).gameObject.SetActive(false);
            tfItemMake.GetChild(i + 1).GetChild(1).gameObject.SetActive(false);
            tfItemMake.GetChild(i + 1).GetComponent<Image>().sprite = spUnlockItemMake;
        }
        if (count < 4) {
            tfItemMake.GetChild(count + 1).gameObject.SetActive(true);
            tfItemMake.GetChild(count + 1).GetChild(0).GetComponent<Text>().text = GameController.instance.getGemUnlockItemMake(gameObject) + "";
        }

        // Width grows with unlocked slots: with count 2 the row is 200 + 100 * 2 = 400 wide.
        tfItemMake.GetComponent<RectTransform>().sizeDelta = new Vector2(200 + 100 * count, 100);

        // The head slot is hidden and shown again only when something is queued; waiting items
        // then fill queue slots through themHangcho.
        setActiveItemMake(false);
        if (listMake.Count > 0) {
            idMaking = listMake[0];
            setActiveItemMake(true);
            itemmake_icon.sprite = dataNongSan.data[listMake[0]].icon;
        }
        for (int i = 1; i < listMake.Count; i++) {
            themHangcho(listMake[i]);
        }
    }

    /// <summary>
    /// Finishes the head item at once, so listMake must not be empty. The item moves to the
    /// finished list, both lists are saved, the waiting icons shift and the building stops running.
    /// timeClock is set to 0 so the running tick schedules no further one.
    /// </summary>
    private void sinhthuhoach() {
        Debug.Log("sinhthuhoach " + listMake[0]);
        timeClock = 0;
        listHoanthanh.Add(listMake[0]);
        sinhObjChothuhoach(listHoanthanh);
        listMake.RemoveAt(0);
        PlayerPrefsController.saveList(Util.listmake, tag, idNhamay, listMake);
        PlayerPrefsController.saveList(Util.listhoanthanh, tag, idNhamay, listHoanthanh);
        xoaHangcho();
        trangthai = "thuhoach";
        animNhamay.SetBool("run", false);
        checkThuhoach = true;
        setActiveItemMake(false);
    }

    private void setActiveItemMake(bool check) {
        itemmake.GetChild(0).gameObject.SetActive(check);
        itemmake.GetChild(1).gameObject.SetActive(check);
        itemmake.GetChild(2).gameObject.SetActive(check);
        itemmake.GetChild(3).gameObject.SetActive(check);
    }

    private void getItemMake() {
        itemmake_icon = itemmake.GetChild(0).GetComponent<Image>();
        itemmake_imgLoad = itemmake.GetChild(1).GetComponent<Image>();
        itemmake_time = itemmake.GetChild(2).GetComponent<Text>();
        itemmake_gem = itemmake.GetChild(3).GetChild(0).GetComponent<Text>();
    }

    /// <summary>
    /// Enqueues one product when every ingredient is in stock and a slot is free. Capacity is the
    /// running item plus the unlocked queue slots. With 2 unlocked slots, the call is accepted
    /// while listMake holds 0, 1 or 2 items.
    /// </summary>
    public void vachamThemSX(int idsp) {
        if (checkNguyenlieu(idsp)) {
            if(listMake.Count <= PlayerPrefsController.getUnlockItemMake(tag, idNhamay)) {
                for (int i = 0; i < dataNongSan.data[idsp].nguyenlieu.Length; i++) {
                    PlayerPrefsController.removeVpKho(dataNongSan.data[idsp].nguyenlieu[i].idsanpham, dataNongSan.data[idsp].nguyenlieu[i].soluong);
                }
                // The start time is stamped only for an empty queue. A later item's start is set
                // when the one ahead of it finishes.
                if (listMake.Count == 0) {
                    PlayerPrefsController.setTimeStartList(tag, idNhamay, Util.timeNow());
                }
                listMake.Add(idsp);
                SoundController.instance._playSound(4);
                PlayerPrefsController.saveList(Util.listmake, tag, idNhamay, listMake);
                GameController.instance.instanceObjRoihat(Util.centerCamera(), idsp, -1);
                // If the head slot shows no item, the countdown starts on the head; otherwise the
                // new id only gets a waiting icon.
                if (!checkMake()) {
                    ptSanpham(listMake[0]);
                } else {
                    themHangcho(idsp);
                }
            } else {
                GameController.instance.showObjText(Util.centerCamera(), Util.checkLanguage() ? "Không đủ ô chứa sản phẩm" : "Not enough boxes containing products", true);
            }
        } else {
            GameController.instance.showObjText(Util.centerCamera(), Util.checkLanguage() ? "Không đủ nguyên liệu" : "Not enough material", true);
        }
    }

    /// <summary>
    /// Counts ingredients whose stock covers the needed amount and returns true only when all do,
    /// so a recipe with no ingredients passes.
    /// </summary>
    private bool checkNguyenlieu(int idsp) {
        int j = 0;
        for (int i = 0; i < dataNongSan.data[idsp].nguyenlieu.Length; i++) {
            if (dataNongSan.data[idsp].nguyenlieu[i].soluong <= PlayerPrefsController.getVpKho(dataNongSan.data[idsp].nguyenlieu[i].idsanpham)) {
                j++;
            }
        }
        if (j == dataNongSan.data[idsp].nguyenlieu.Length) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Uses the head icon's visibility to tell whether an item is already shown as running.
    /// </summary>
    private bool checkMake() {
        if (itemmake.GetChild(0).gameObject.activeInHierarchy) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Puts the icon in the first active queue slot where neither the price text (child 0) nor an
    /// icon (child 1) is showing. If no slot is free, nothing changes.
    /// </summary>
    private void themHangcho(int idsp) {
        for (int i = 1; i < tfItemMake.childCount; i++) {
            if (tfItemMake.GetChild(i).gameObject.activeInHierarchy) {
                if (!tfItemMake.GetChild(i).GetChild(0).gameObject.activeInHierarchy && !tfItemMake.GetChild(i).GetChild(1).gameObject.activeInHierarchy) {
                    tfItemMake.GetChild(i).GetChild(1).gameObject.SetActive(true);
                    tfItemMake.GetChild(i).GetChild(1).GetComponent<Image>().sprite = dataNongSan.data[idsp].icon;
                    tfItemMake.GetChild(i).GetChild(1).GetComponent<Image>().SetNativeSize();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Redraws the waiting icons after the head leaves. All are hidden, then listMake[j] is drawn
    /// in slot j for j from 1, so each waiting item moves one slot forward.
    /// </summary>
    private void xoaHangcho() {
        for (int i = 1; i < tfItemMake.childCount; i++) {
            tfItemMake.GetChild(i).GetChild(1).gameObject.SetActive(false);
            for (int j = 1; j < listMake.Count; j++) {
                tfItemMake.GetChild(j).GetChild(1).gameObject.SetActive(true);
                tfItemMake.GetChild(j).GetChild(1).GetComponent<Image>().sprite = dataNongSan.data[listMake[j]].icon;
                tfItemMake.GetChild(j).GetChild(1).GetComponent<Image>().SetNativeSize();
            }
        }
    }

    /// <summary>
    /// Hides the panel and clears the shared flags that block taps elsewhere while it is open.
    /// </summary>
    public void closeCVsanxuat() {
        cvSanxuat.SetActive(false);
        Util.showPanel = false;
        GameController.instance.checkZoom = false;
        GameController.instance.destroyObjInstance();
    }

    /// <summary>
    /// Opens the panel and moves the camera to the building before refreshing the panel's content.
    /// In tutorial mode it also points the hand at the first product.
    /// </summary>
    public void showCanvasSanxuat() {
        cvSanxuat.SetActive(true);
        GameController.instance._camView(transform.GetChild(0).position);
        loadCVSanxuat();
        Util.showPanel = true;
        if (PlayerPrefsController.getHuongdan()) {
            GameController.instance.instanceHand(0, tfItemNhamay.GetChild(0).position);
        }
    }

    /// <summary>
    /// Points the tutorial hand at the head slot's gem price holder.
    /// </summary>
    public void hdSxNhanh() {
        GameController.instance.instanceHand(1, tfItemMake.GetChild(0).GetChild(3).position);
    }

    public void hdThuhoach() {
        GameController.instance.instanceHand(1, transform.GetChild(0).position);
    }

    /// <summary>
    /// Shows idMaking in the head slot and restarts the countdown from the saved start time.
    /// Remaining time is the duration minus the elapsed time. Duration 120, start 1060 and now 1100
    /// give 80 seconds, and a start in the future gives 0.
    /// </summary>
    private void ptSanpham(int idMaking) {
        this.idMaking = idMaking;
        itemmake_icon.sprite = dataNongSan.data[idMaking].icon;
        itemmake_icon.SetNativeSize();
        itemmake_time.text = getFormatTime(dataNongSan.data[idMaking].timept) + "";
        timeStart = PlayerPrefsController.getTimeStartList(tag, idNhamay);
        timeDachay = Util.timeNow() - timeStart;

        if (timeDachay < 0) {
            timeClock = 0;
        } else {
            timeDachay = Util.timeNow() - timeStart;
        }
        if (timeDachay < 0) {
            timeClock = 0;
        } else {
            timeClock = dataNongSan.data[idMaking].timept - timeDachay;
        }
        // Each tick stores itself in chay, so this stops the latest tick and keeps a single
        // countdown per building.
        if (chay != null) StopCoroutine(chay);
        StartCoroutine(chay = chayPtSP(idMaking));
    }

    /// <summary>
    /// One tick of the countdown. With time left, the building shows as running. At zero or below,
    /// the head item is finished and saved. The next queued item then starts with a start time of
    /// now, or 0 is stored for an empty queue. After the display refresh the tick waits a second;
    /// if time is left, it decrements timeClock and starts the next tick.
    /// </summary>
    private IEnumerator chayPtSP(int id) {
        setActiveItemMake(true);
        if (timeClock > 0) {
            animNhamay.SetBool("run", true);
            objSleeping.SetActive(false);
        } else {
            animNhamay.SetBool("run", false);
            objSleeping.SetActive(true);
            checkThuhoach = true;
            setActiveItemMake(false);
            listHoanthanh.Add(listMake[0]);
            sinhObjChothuhoach(listHoanthanh);
            listMake.RemoveAt(0);
            PlayerPrefsController.saveList(Util.listmake, tag, idNhamay, listMake);
            PlayerPrefsController.saveList(Util.listhoanthanh, tag, idNhamay, listHoanthanh);
            xoaHangcho();
            if (listMake.Count > 0) {
                PlayerPrefsController.setTimeStartList(tag, idNhamay, Util.timeNow());
                ptSanpham(listMake[0]);
            } else {
                PlayerPrefsController.setTimeStartList(tag, idNhamay, 0);
            }
        }
        demthoigian();
        yield return new WaitForSeconds(1f);
        if (timeClock > 0) {
            timeClock--;
            StartCoroutine(chay = chayPtSP(id));
        }
    }

    public void demthoigian() {
        Image imgSP_Nhamay = itemmake.GetChild(1).GetComponent<Image>();
        Text txTime_Nhamay = itemmake.GetChild(2).GetComponent<Text>();
        Text txTime_Gem = itemmake.GetChild(3).GetChild(0).GetComponent<Text>();
        // Integer division already truncates, so RoundToInt only converts. Below one hour both
        // parts are zero-padded: 125 shows "02:05" and 45 shows "00:45", while 3725 shows "1:2:5".
        int hours = Mathf.RoundToInt(timeClock / 3600);
        int minutes = Mathf.RoundToInt((timeClock % 3600) / 60);
        int seconds = Mathf.RoundToInt((timeClock % 3600) % 60);

        if (hours > 0) {
            txTime_Nhamay.text = hours + ":" + minutes + ":" + seconds;
        } else {
            if (minutes > 0) {
                if (minutes < 10) {
                    if (seconds < 10) {
                        txTime_Nhamay.text = "0" + minutes + ":0" + seconds;
                    } else {
                        txTime_Nhamay.text = "0" + minutes + ":" + seconds;
                    }
                } else {
                    if (seconds < 10) {
                        txTime_Nhamay.text = minutes + ":0" + seconds;
                    } else {
                        txTime_Nhamay.text = minutes + ":" + seconds;
                    }
                }
            } else {
                if (seconds < 10) {
                    txTime_Nhamay.text = "00:0" + seconds + "";
                } else {
                    txTime_Nhamay.text = "00:" + seconds + "";
                }
            }
        }
        if (getKcpt() == 0) {
            txTime_Gem.text = 1 + "";
        } else {
            txTime_Gem.text = getKcpt() + "";
        }
        
        // Fill is the remaining time over the total, so the bar empties as the item nears
        // completion: 80 of 120 seconds left gives about 0.67.
        imgSP_Nhamay.fillAmount = getPercent(dataNongSan.data[idMaking].timept, timeClock);
    }

    /// <summary>
    /// Price to finish now, tiered on the share of time left. Over 70% costs the full kcpt, over
    /// 50% costs 70% of it, over 30% costs half, and the rest costs 30%. The result is truncated
    /// and never below 1. With duration 100 and kcpt 10, 80 seconds left costs 10, 60 costs 7, 40
    /// costs 5 and 20 costs 3.
    /// </summary>
    public int getKcpt() {
        int time = GameController.instance.dataNongSan.data[idMaking].timept;
        int gem = GameController.instance.dataNongSan.data[idMaking].kcpt;
        float kc = 1;
        if (timeClock > time * 0.7f) {
            kc = gem;
        }
        if (timeClock <= time * 0.7f && timeClock > time * 0.5f) {
            kc = gem * 0.7f;
        }
        if (timeClock <= time * 0.5f && timeClock > time * 0.3f) {
            kc = gem * 0.5f;
        }
        if (timeClock <= (time * 0.3f)) {
            kc = gem * 0.3f;
        }
        if (kc < 1) {
            kc = 1;
        }
        return (int)kc;
    }

    private float getPercent(long timeLife, long timeDachay) {
      
        return (float)timeDachay / timeLife;
    }

    /// <summary>
    /// Duration text for the head slot: 125 gives "2:05", 120 gives "2:00", 45 gives "45" and 3725
    /// gives "1:2:5".
    /// </summary>
    private string getFormatTime(int time) {
        string formatTime = string.Empty;
        int hours = Mathf.RoundToInt(time / 3600);
        int minutes = Mathf.RoundToInt(time % 3600 / 60);
        int seconds = Mathf.RoundToInt(time % 3600 % 60);
        if (hours > 0) {
            formatTime = hours + ":" + minutes + ":" + seconds;
        } else {
            if (minutes > 0) {
                if (seconds > 0) {
                    formatTime = minutes + ":" + seconds;
                    if (seconds < 10) {
                        formatTime = minutes + ":0" + seconds;
                    }
                } else {
                    formatTime = minutes + ":00";
                }
            } else {
                formatTime = seconds + "";
            }
        }
        return formatTime;
    }

    /// <summary>
    /// Collects the goods when the warehouse has room for at least one more item. The building goes
    /// idle, the popup is removed and delaySinhVP hands the goods out. Otherwise a "full" message
    /// shows, at most once a second.
    /// </summary>
    private void thuhoach() {
        int sl = GameController.instance.getSlKho(Util.khosanpham);
        if (sl + 1 <= PlayerPrefsController.getKho(Util.khosanpham)) {
            trangthai = "null";
            objSleeping.SetActive(true);
            
            if (objInstance != null) {
                Destroy(objInstance);
            }
            StartCoroutine(delaySinhVP(listHoanthanh.Count));
        } else {
            if (!checkVacham) {
                StartCoroutine(delayVacham());
                GameController.instance.showObjText(Util.centerCamera(), Util.checkLanguage() ? "Kho sản phẩm đã đầy" : "Product warehouse is full", false);
            }
        }
    }
    /// <summary>
    /// True for one second after a "full" message, suppressing repeats.
    /// </summary>
    bool checkVacham;
    private IEnumerator delayVacham() {
        checkVacham = true;
        yield return new WaitForSeconds(1f);
        checkVacham = false;
    }
    /// <summary>
    /// Hands out finished goods one every 0.3 seconds, from the last to the first, each taken off
    /// the list as it is handed out. Goods finished meanwhile stay on the list, which is saved after
    /// the last item.
    /// </summary>
    private IEnumerator delaySinhVP(int count) {
        count--;
        // A second hand-out started meanwhile may have taken the goods past the end already.
        if (count >= 0 && count < listHoanthanh.Count) {
            Vector2 viTri = transform.position;
            viTri.y += 0.5f;
            SoundController.instance.playSoundThuhoach();
            GameController.instance.playEff(5, viTri);
            GameController.instance._sinhObjThuhoach(viTri, listHoanthanh[count], "nhamay");
            GameController.instance.showObjText(transform.position, Util.checkLanguage() ? "+ 1 " + GameController.instance.dataNongSan.data[listHoanthanh[count]].nameV : "+ 1 " + GameController.instance.dataNongSan.data[listHoanthanh[count]].nameE, false);
            PlayerPrefsController.addKho(listHoanthanh[count], 1);
            PlayerPrefsController.addExp(1);
            listHoanthanh.RemoveAt(count);
        }else {
            PlayerPrefsController.saveList(Util.listhoanthanh, tag, idNhamay, listHoanthanh);
        }
        
        yield return new WaitForSeconds(0.3f);
        
        // With count 3 the calls hand out indices 2, 1 and 0. The call that brings 0 down to -1
        // saves the list and ends the chain.
        if (count >= 0) {
            StartCoroutine(delaySinhVP(count));
        }
    }
    
    /// <summary>
    /// Marks goods as waiting and replaces the collection popup with a fresh one parented to the
    /// building; buildings tagged "coixaygio" raise it by 0.5. Up to six icons, indices 0 to 5, are
    /// shown, each linked back here through MouseDownThuhoach.
    /// </summary>
    private void sinhObjChothuhoach(List<int> listThuhoach) {
        trangthai = "thuhoach";
        Vector3 vitriObj = transform.position;
        if(tag == "coixaygio") {
            vitriObj.y += 0.5f;
        }
        if (objInstance != null) {
            Destroy(objInstance);
        }
        objInstance = Instantiate(objChothuhoach, vitriObj, Quaternion.identity, transform);
        for (int i = 0; i < listHoanthanh.Count; i++) {
            if(i <= 5) {
                objInstance.transform.GetChild(0).GetChild(0).GetChild(i).gameObject.SetActive(true);
                objInstance.transform.GetChild(0).GetChild(0).GetChild(i).GetComponent<MouseDownThuhoach>().nhamayControll = this;
                objInstance.transform.GetChild(0).GetChild(0).GetChild(i).GetChild(0).GetComponent<Image>().sprite = dataNongSan.data[listHoanthanh[i]].icon;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (collision.tag == "objFollow") {
            // Accepts a drag only when its product id lies from idStartSP up to idStartSP plus the
            // number of product buttons, and it came from this building's id.
            if(collision.GetComponents<ObjFollow>()[0].idspnhamay >= idStartSP && collision.GetComponents<ObjFollow>()[0].idspnhamay < tfItemNhamay.childCount + idStartSP){
                if (collision.GetComponents<ObjFollow>()[0].idnhamay == idNhamay) {
                    // The collider is disabled first so the same drag is not handled twice.
                    collision.GetComponent<CircleCollider2D>().enabled = false;
                    if (PlayerPrefsController.getHuongdan()) {
                        // This tutorial step is the one btnBuyKcpt checks for before closing the
                        // panel.
                        Util.vitri = 10;
                    }
                    vachamThemSX(collision.GetComponents<ObjFollow>()[0].idspnhamay);
                }
            }
        }
    }

}
