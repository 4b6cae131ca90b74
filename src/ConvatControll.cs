/*
 * Runs an animal building through the same "null", "phattrien" and "thuhoach" lifecycle, with
 * Animator and optional Spine animations as visuals. Its state and start time are saved in
 * PlayerPrefs under loaiVat and the id of the attached SmallHouse. A dragged "objFollow" whose
 * convat matches loaiVat is the feed. It uses up feed items from storage instead of gold, saves
 * the start time and calls ptCayConvat, which starts the once-a-second chayPtGieng countdown.
 * Mouse press, release and drag are passed on to the SmallHouse. A tap on a ready animal harvests
 * it directly, and thuhoach checks storage capacity itself, so every harvest path goes through
 * that check.
 */
using System.Collections; 
using System.Collections.Generic; 
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
using Spine.Unity;

public class ConvatControll : MonoBehaviour
{
    public EnumGame.CONVAT loaiVat;
    public int idConvat;
    public int idSp;
    [SerializeField]
    SkeletonAnimation skeletonAnimation;
    [SerializeField]
    GameObject objChothuhoach;
    [SerializeField]
    GameObject objSleeping;
    [SerializeField]
    GameObject objThucan;
    [SerializeField]
    SmallHouse smallHouse;
    public int timeDachay;
    public int timeClock, timeStart, timeLife;
    /// <summary>
    /// Compared as a string in every handler, so the literal values "null", "phattrien" and
    /// "thuhoach" must match exactly.
    /// </summary>
    public string trangthai = "null";
    private Caytrong caytrong;
    private Animator anim;

    /// <summary>
    /// checkVacham gives a one-second cooldown that throttles both feeding attempts and the
    /// "storage full" message.
    /// </summary>
    private bool checkVacham = false, checkThuhoach = true;
    private Vector3 vitricu;
    private float mouseTime;
    private GameObject objchothuhoach;

    void Start()
    {
        timeLife = GameController.instance.dataNongSan.data[idSp].timept;
        caytrong = GameController.instance.dataNongSan.data[idSp].caytrong;
        // Replaced with the SmallHouse id in Start, so any idConvat set in the inspector is
        // ignored.
        idConvat = smallHouse.idcongtrinh;
        trangthai = PlayerPrefsController.getTrangthaiConvat(loaiVat, idConvat);
        anim = GetComponent<Animator>();
        if (trangthai != "null")
        {
            ptCayConvat();
        }
        else
        {
            objSleeping.SetActive(true);
        }
    }

    public void OnMouseDown()
    {
        // The press goes to the SmallHouse first, even over UI, so dragging the building still
        // works.
        smallHouse.OnMouseDown();
        Util.mouseDown = true;
        if (!EventSystem.current.IsPointerOverGameObject() && !Util.showPanel)
        {
            vitricu = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mouseTime = Time.time;
        }
    }
    public void OnMouseUp()
    {
        // delayMouseDown runs on every release. While getHuongdan is true, all tap handling is
        // skipped, including the SmallHouse release.
        GameController.instance.delayMouseDown();
        if (!PlayerPrefsController.getHuongdan())
        {
            smallHouse.OnMouseUp();
            // Uses the same tap test as a plain press: under 0.2 world units of movement and under
            // 0.2 s.
            if (!Util.showPanel && !Util.checkInstance && !Util.checkDiChuyen && !EventSystem.current.IsPointerOverGameObject() && Vector3.Distance(vitricu, Camera.main.ScreenToWorldPoint(Input.mousePosition)) < 0.2f && Time.time - mouseTime < 0.2f)
            {
                playSoundConvat(loaiVat);
                if (trangthai == "null")
                {
                    GameController.instance.showCVConvat(1, gameObject, loaiVat);
                }
                else
                 if (trangthai == "phattrien")
                {
                    GameController.instance.showCvTime(gameObject, idSp, timeClock);
                }
                else
              if (trangthai == "thuhoach")
                {
                    // No panel opens for a ready animal, and capacity is checked inside thuhoach.
                    // checkThuhoach is not consulted here.
                    thuhoach();
                }
            }
        }
    }
    private void OnMouseDrag()
    {
        smallHouse.OnMouseDrag();
    }
    /// <summary>
    /// Same tiered pricing as the plant slot. With timept 200 and kcpt 6, timeClock 150 costs 6,
    /// 120 costs 4 (4.2 truncated), 70 costs 3 and 30 costs 1 (1.8 truncated).
    /// </summary>
    public int getKcpt()
    {
        int timept = GameController.instance.dataNongSan.data[idSp].timept;
        int kcpt = GameController.instance.dataNongSan.data[idSp].kcpt;
        float tien = 1;
        if (timeClock > timept * 0.7f)
        {
            tien = kcpt;
        }
        if (timeClock <= timept * 0.7f && timeClock > timept * 0.5f)
        {
            tien = kcpt * 0.7f;
        }
        if (timeClock <= timept * 0.5f && timeClock > timept * 0.3f)
        {
            tien = kcpt * 0.5f;
        }
        if (timeClock <= timept * 0.3f)
        {
            tien = kcpt * 0.3f;
        }
        if (tien < 1)
        {
            tien = 1;
        }
        return (int)tien;
    }
    public void buyKcpt()
    {
        Debug.Log("buyKcpt " + gameObject.name);
        int toc = getKcpt();
        if (toc <= PlayerPrefsController.getGem())
        {
            PlayerPrefsController.exceptGem(toc);
            GameController.instance.instanceObjTru(transform.position, GameController.instance.iconGem, toc, Util.checkLanguage() ? "đá quý" : "gem");
            // Start time 0 makes a reload treat the countdown as long finished.
            PlayerPrefsController.setTimeStartConvat(loaiVat, idConvat, 0);
            timeClock = 0;
            StartCoroutine(chayPtGieng());
        }
        else
        {
            GameController.instance.showObjText(gameObject.transform.position, Util.checkLanguage() ? "Không đủ đá quý" : "Not enough gem", false);
        }
    }
    public void ptCayConvat()
    {
        // The food object appears after 0.5 s only if the clock is still running, so an animal
        // that loads already finished never shows food.
        StartCoroutine(delayShowThucan());
        PlayerPrefsController.setTrangthaiConvat(loaiVat, idConvat, "phattrien");
        timeStart = PlayerPrefsController.getTimeStartConvat(loaiVat, idConvat);
        timeDachay = Util.timeNow() - timeStart;
        if (timeDachay < 0)
        {
            timeClock = 0;
        }
        else
        {
            // With timeLife 600 and a start 250 s ago, timeClock is 350. A start in the future
            // counts as finished.
            timeClock = timeLife - timeDachay;
        }
        StartCoroutine(chayPtGieng());
    }
    /// <summary>
    /// Each run drives the animations from timeClock, waits one second and restarts while time is
    /// left. The final run, at 0, switches to the ready state.
    /// </summary>
    IEnumerator chayPtGieng()
    {
        if (timeClock <= 0)
        {
            trangthai = "thuhoach";
            objSleeping.SetActive(false);
            checkThuhoach = true;
            // The Spine component is optional and null-checked, but the Animator is used without a
            // check and must exist.
            if (skeletonAnimation)
                skeletonAnimation.AnimationName = "jump";

            anim.SetBool("eat", false);
            anim.SetBool("jump", true);
            objChothuhoach.SetActive(true);
            // The first child of the ready marker gets a reference back to this controller, so
            // clicks on that marker can reach it.
            objChothuhoach.transform.GetChild(0).GetComponent<MouseDownThuhoach>().convatControll = this;
            objThucan.SetActive(false);
        }
        else
        {
            trangthai = "phattrien";
            objSleeping.SetActive(false);
            anim.SetBool("eat", true);
            if (skeletonAnimation)
                skeletonAnimation.AnimationName = "eat";
        }
        yield return new WaitForSeconds(1);
        if (timeClock > 0)
        {
            timeClock--;
            StartCoroutine(chayPtGieng());
        }

    }
    public void thuhoach()
    {
        // Harvest adds 2 items. With capacity 30 and 29 stored it fails and only shows the
        // throttled message.
        int slKhoTemp = GameController.instance.getSlKho(Util.khonongsan);
        if ((slKhoTemp + 2) <= PlayerPrefsController.getKho(Util.khonongsan))
        {

            trangthai = "null";
            objSleeping.SetActive(true);
            anim.SetBool("eat", false);
            anim.SetBool("jump", false);
            if (skeletonAnimation)
                skeletonAnimation.AnimationName = "stand";
            objChothuhoach.SetActive(false);
            checkThuhoach = false;
            PlayerPrefsController.setTrangthaiConvat(loaiVat, idConvat, "null");
            PlayerPrefsController.setTimeStartConvat(loaiVat, idConvat, 0);
            SoundController.instance.playSoundThuhoach();
            GameController.instance.playEff(5, transform.position);
            GameController.instance._sinhObjThuhoach(transform.position, idSp, "cayln");
            GameController.instance.showObjText(transform.position, Util.checkLanguage() ? "+ 2 " + GameController.instance.dataNongSan.data[idSp].nameV : "+ 2 " + GameController.instance.dataNongSan.data[idSp].nameE, false);
            PlayerPrefsController.addKho(idSp, 2);

            PlayerPrefsController.addExp(1);
        }
        else
        {
            // The cooldown stops repeated taps or trigger entries from stacking the "storage full"
            // message.
            if (!checkVacham)
            {
                StartCoroutine(delayVacham());
                GameController.instance.showObjText(Util.centerCamera(), Util.checkLanguage() ? "Kho nông sản đã đầy" : "Agricultural warehouses are full", false);
            }

        }
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "objFollow")
        {
            // Only a feed object whose convat equals this animal's type works, and only while idle
            // and outside the cooldown.
            if (collision.GetComponent<ObjFollow>().convat == loaiVat && trangthai == "null" && !checkVacham)
            {
                StartCoroutine(delayVacham());
                // checkNguyenlieu gates feeding. The start time must be saved before ptCayConvat,
                // which reads it back to work out the clock.
                if (GameController.instance.checkNguyenlieu(idSp))
                {
                    GameController.instance.instanceObjRoihat(transform.position, getIdThucan(loaiVat), getSlThucan(idSp));
                    PlayerPrefsController.setTimeStartConvat(loaiVat, idConvat, Util.timeNow());
                    PlayerPrefsController.removeVpKho(getIdThucan(loaiVat), getSlThucan(idSp));
                    ptCayConvat();
                    PlayerPrefsController.addDailyTask(Util.choan, 1);
                    // While getHuongdan is true, sets Util.checkChoGaan to 1 after a successful
                    // feeding.
                    if (PlayerPrefsController.getHuongdan())
                    {
                        Util.checkChoGaan = 1;
                    }
                }
                else
                {
                    GameController.instance.showObjText(transform.position, Util.checkLanguage() ? "Không đủ thức ăn" : "Not enough food", false);
                }
            }
            else
           if (collision.GetComponent<ObjFollow>().loai == EnumGame.LOAI.THUHOACH_LN && trangthai == "thuhoach")
            {
                thuhoach();
            }
        }
    }
    /// <summary>
    /// Maps the animal type to the storage id of its feed. GA and any other unlisted type return 0.
    /// </summary>
    private int getIdThucan(EnumGame.CONVAT loai)
    {
        int id = 0;
        switch (loai)
        {
            case EnumGame.CONVAT.LON:
                id = 1;
                break;
            case EnumGame.CONVAT.BO:
                id = 2;
                break;
            case EnumGame.CONVAT.CUU:
                id = 3;
                break;
            case EnumGame.CONVAT.ONG:
                id = 5;
                break;
        }
        return id;
    }
    /// <summary>
    /// Feed amount is the quantity of the item's first ingredient entry, so that list needs at
    /// least one entry.
    /// </summary>
    private int getSlThucan(int idSp)
    {
        return GameController.instance.dataNongSan.data[idSp].nguyenlieu[0].soluong;
    }
    IEnumerator delayShowThucan()
    {
        yield return new WaitForSeconds(0.5f);
        if (timeClock > 0)
        {
            objThucan.SetActive(true);
        }
    }
    IEnumerator delayVacham()
    {
        checkVacham = true;
        yield return new WaitForSeconds(1);
        checkVacham = false;
    }
    /// <summary>
    /// Maps the animal type to a sound index for SoundController. Unlisted types play index 0.
    /// </summary>
    private void playSoundConvat(EnumGame.CONVAT loaiVat)
    {
        int sound = 0;
        switch (loaiVat)
        {
            case EnumGame.CONVAT.GA:
                sound = 10;
                break;
            case EnumGame.CONVAT.LON:
                sound = 11;
                break;
            case EnumGame.CONVAT.BO:
                sound = 12;
                break;
            case EnumGame.CONVAT.CUU:
                sound = 13;
                break;
            case EnumGame.CONVAT.ONG:
                sound = 22;
                break;
        }
        SoundController.instance._playSound(sound);
    }
}
