/*
 * Runs one planted slot through three states saved in PlayerPrefs: "null" (idle, with the sleeping
 * effect shown), "phattrien" (counting down) and "thuhoach" (ready to harvest). A dragged
 * "objFollow" watering object costs 1 gold, saves the current time as the start time and calls
 * ptCaylaunam. ptCaylaunam turns that saved time into the seconds left and starts chayPtGieng, a
 * coroutine that restarts itself once a second. A quick tap opens a panel that depends on the
 * state. buyKcpt spends gems to zero the clock, and thuhoach resets the slot to idle and adds 2
 * items to storage. Start must run first, because it loads the item data, the building id and the
 * effect child that the other methods use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;



public class CaylaunamControll : MonoBehaviour
{
    public EnumGame.LOAICAYLAUNAM loaiCay;
    /// <summary>
    /// Holds the three stage sprites: gd1 when idle, gd2 while growing and gd3 when ready.
    /// </summary>
    private Caytrong caytrong;
    public int idCay;
    public int idSp;
    public SpriteRenderer anhCay;
    public int timeDachay;
    public int timeClock, timeStart, timeLife;
    private int idcongtrinh;
    /// <summary>
    /// In memory this only takes the values "null", "phattrien" and "thuhoach", and the tap and
    /// trigger handlers branch on them.
    /// </summary>
    private string trangthai = "null";
    private GameObject effSleeping;
    private Vector3 vitricu;
    private float mouseTime;
    private GameObject objchothuhoach;
    /// <summary>
    /// Set for one second by delayVacham, so that repeated trigger entries in that window start no
    /// second watering attempt.
    /// </summary>
    private bool checkVacham = false;
    /// <summary>
    /// Cleared by thuhoach and set again only when a countdown reaches zero, so the harvest panel
    /// cannot open on a slot that was just harvested.
    /// </summary>
    private bool checkThuhoach = true;
    void Start()
    {
        timeLife = GameController.instance.dataNongSan.data[idSp].timept;
        caytrong = GameController.instance.dataNongSan.data[idSp].caytrong;
        // Uses the first SmallHouse on the same GameObject, and that id is part of every
        // PlayerPrefs key for this slot.
        idcongtrinh = GetComponents<SmallHouse>()[0].idcongtrinh;
        trangthai = PlayerPrefsController.getTrangthaiCayln(idcongtrinh, loaiCay, idCay);
        // The second child is used as the sleeping effect and is toggled in each state change.
        effSleeping = transform.GetChild(1).gameObject;
        if (trangthai != "null")
        {
            ptCaylaunam();
        }
        else
        {
            effSleeping.SetActive(true);
        }
    }
    void OnMouseDown()
    {
        // Stores the press position and time that OnMouseUp uses to tell a tap from a drag, but
        // only when the press is not over UI and no panel is open.
        if (!EventSystem.current.IsPointerOverGameObject() && !Util.showPanel)
        {
            vitricu = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mouseTime = Time.time;

            Util.mouseDown = true;
        }
    }
    public void OnMouseUp()
    {

        // Counts as a tap only if the pointer moved less than 0.2 world units and was released
        // within 0.2 s. A 0.5 s hold or a short drag is ignored.
        if (!Util.showPanel && !Util.checkInstance && !Util.checkDiChuyen && !EventSystem.current.IsPointerOverGameObject() && Vector3.Distance(vitricu, Camera.main.ScreenToWorldPoint(Input.mousePosition)) < 0.2f && Time.time - mouseTime < 0.2f)
        {
            GameController.instance.delayMouseDown();
            if (trangthai == "null")
            {
                GameController.instance.showCVObj(1, gameObject, EnumGame.LOAI.TUOINUOC);
            }
            else
             if (trangthai == "phattrien")
            {
                GameController.instance.showCvTime(gameObject, idSp, timeClock);
            }
            else
             if (trangthai == "thuhoach" && checkThuhoach == true)
            {
                GameController.instance.showCVObj(1, gameObject, EnumGame.LOAI.THUHOACH_LN);
            }
        }
    }
    /// <summary>
    /// Gem price to finish now, scaled by the fraction of time left. With timept 100 and kcpt 10:
    /// timeClock 80 gives 10, 60 gives 7, 40 gives 5 and 20 gives 3. With kcpt 2 and timeClock 10
    /// the result is 0.6, which is raised to the minimum of 1.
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
        int toc = getKcpt();
        if (toc <= PlayerPrefsController.getGem())
        {
            PlayerPrefsController.exceptGem(toc);
            GameController.instance.instanceObjTru(transform.position, GameController.instance.iconGem, toc, Util.checkLanguage() ? "đá quý" : "gem");
            // A saved start of 0 makes a later reload work out a huge elapsed time, so the clock
            // comes out negative and the slot loads as ready.
            PlayerPrefsController.setTimeStartCayln(idcongtrinh, loaiCay, idCay, 0);
            timeClock = 0;
            // A countdown coroutine that is already running sees timeClock 0 after its next wait
            // and stops, so only the new one goes on.
            StartCoroutine(chayPtGieng());
        }
        else
        {
            GameController.instance.showObjText(gameObject.transform.position, Util.checkLanguage() ? "Không đủ đá quý" : "Not enough gem", false);
        }
    }
    public void ptCaylaunam()
    {
        // The growing state is saved before the clock is worked out, so Start resumes the
        // countdown after a reload.
        PlayerPrefsController.setTrangthaiCayln(idcongtrinh, loaiCay, idCay, "phattrien");
        timeStart = PlayerPrefsController.getTimeStartCayln(idcongtrinh, loaiCay, idCay);
        timeDachay = Util.timeNow() - timeStart;
        // A start time in the future gives negative elapsed time and is treated as finished.
        // Otherwise, with timeLife 300 and a start 120 s ago, timeClock becomes 180.
        if (timeDachay < 0)
        {
            timeClock = 0;
        }
        else
        {
            timeClock = timeLife - timeDachay;
        }
        StartCoroutine(chayPtGieng());
    }
    /// <summary>
    /// Each run sets the state and sprite from timeClock, waits one second, then lowers the clock
    /// and starts a fresh run while it is positive. From timeClock 1 it shows growth, drops to 0,
    /// and the next run switches to ready and stops.
    /// </summary>
    IEnumerator chayPtGieng()
    {
        if (timeClock <= 0)
        {
            trangthai = "thuhoach";
            checkThuhoach = true;
            effSleeping.SetActive(false);
            anhCay.sprite = caytrong.gd3;
        }
        else
        {
            trangthai = "phattrien";
            effSleeping.SetActive(false);
            if (anhCay.sprite != caytrong.gd2)
            {
                anhCay.sprite = caytrong.gd2;
            }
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
        SoundController.instance.playSoundThuhoach();
        GameController.instance.playEff(5, transform.position);
        Destroy(objchothuhoach);
        trangthai = "null";
        effSleeping.SetActive(true);
        anhCay.sprite = caytrong.gd1;
        // Resetting the sprite and state here is in memory only. The saved state and start time
        // are cleared just below, so a reload also starts idle.
        checkThuhoach = false;
        GameController.instance._sinhObjThuhoach(transform.position, idSp, "cayln");
        GameController.instance.showObjText(transform.position, Util.checkLanguage() ? "+ 2 " + GameController.instance.dataNongSan.data[idSp].nameV : "+ 2 " + GameController.instance.dataNongSan.data[idSp].nameE, false);
        PlayerPrefsController.setTrangthaiCayln(idcongtrinh, loaiCay, idCay, "null");
        PlayerPrefsController.setTimeStartCayln(idcongtrinh, loaiCay, idCay, 0);
        PlayerPrefsController.addKho(idSp, 2);

        PlayerPrefsController.addExp(1);
    }
    /// <summary>
    /// Watering is accepted only while idle and outside the one-second cooldown. Harvesting by drag
    /// is accepted only while ready.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "objFollow")
        {
            if (collision.GetComponent<ObjFollow>().loai == EnumGame.LOAI.TUOINUOC && trangthai == "null" && !checkVacham)
            {

                // The cooldown starts before the gold check, so a failed attempt also blocks
                // retries for a second.
                StartCoroutine(delayVacham());

                if ((PlayerPrefsController.getGold() - 1) >= 0)
                {
                    PlayerPrefsController.exceptGold(1);
                    GameController.instance.instanceObjRoihat(gameObject.transform.position, -1, 1);
                    playSoundTuoicay();
                    PlayerPrefsController.setTimeStartCayln(idcongtrinh, loaiCay, idCay, Util.timeNow());
                    ptCaylaunam();
                }
                else
                {

                    GameController.instance.showObjText(Util.centerCamera(), Util.checkLanguage() ? "Không đủ vàng" : "Not enough gold", false);
                }


            }
            else
           if (collision.GetComponent<ObjFollow>().loai == EnumGame.LOAI.THUHOACH_LN && trangthai == "thuhoach")
            {
                // Harvest adds 2 items, so the current count plus 2 must not go over the capacity.
                // With capacity 50 and 49 stored, the harvest is refused.
                int slKhoTemp = GameController.instance.getSlKho(Util.khonongsan);
                if ((slKhoTemp + 2) <= PlayerPrefsController.getKho(Util.khonongsan))
                {
                    thuhoach();
                }
                else
                {

                    // Disables the dragged object's collider so it stops firing triggers while
                    // storage is full.
                    collision.GetComponent<CircleCollider2D>().enabled = false;
                    GameController.instance.showObjText(Util.centerCamera(), Util.checkLanguage() ? "Kho nông sản đã đầy" : "Agricultural warehouses are full", false);
                }

            }
        }
    }
    IEnumerator delayVacham()
    {
        checkVacham = true;
        yield return new WaitForSeconds(1);
        checkVacham = false;
    }
    private void playSoundTuoicay()
    {
        // The sound plays only when sound is enabled and an AudioSource exists, but effect 4
        // always plays.
        if (PlayerPrefsController.getOnSound() && GetComponent<AudioSource>())
            GetComponent<AudioSource>().Play();
        GameController.instance.playEff(4, transform.position);
    }
}
