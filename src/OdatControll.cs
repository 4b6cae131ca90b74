using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drives one crop plot of a field building: state is the string "null" (idle), "phattrien"
/// (growing) or "thuhoach" (ready), persisted per building, crop type and plot id so it survives
/// restarts. Watering plants the crop, the harvest tool gathers it.
/// </summary>
public class OdatControll : MonoBehaviour
{
    public int idCay;
    public string trangthai = "null";
    [SerializeField]
    private SmallHouse smallHouse;
    [SerializeField]
    private SpriteRenderer anhCay;
    private EnumGame.LOAICAY loaiCay;
    private int idcongtrinh;
    private int idSp;
    private Caytrong caytrong;
    private int timeClock, timeLife;
    private Coroutine chay;
    private Vector3 vitricu;
    private float mouseTime;
    private bool checkVacham = false;

    void Start()
    {
        // The shop and the map loader set the building's id before Start runs.
        idcongtrinh = smallHouse.idcongtrinh;
        loaiCay = smallHouse.loaiCay;
        // Crop products 0-6 are listed in LOAICAY order.
        idSp = (int)loaiCay;
        timeLife = GameController.instance.dataNongSan.data[idSp].timept;
        caytrong = GameController.instance.dataNongSan.data[idSp].caytrong;
        trangthai = PlayerPrefsController.getTrangthaiCay(idcongtrinh, loaiCay, idCay);
        // Until the first wheat is harvested, wheat comes up ready at once: a start time of 0 makes
        // the elapsed time huge. The tutorial begins with that harvest.
        if (PlayerPrefsController.getFirstTronglua() && loaiCay == EnumGame.LOAICAY.LUA)
        {
            PlayerPrefsController.setTimeStartCay(idcongtrinh, loaiCay, idCay, 0);
            trangthai = "phattrien";
        }
        if (trangthai != "null")
        {
            ptOdat();
        }
        else
        {
            anhCay.sprite = null;
        }
    }
    void OnMouseDown()
    {
        // Press and drag are also passed to the building, so the field can still be moved by
        // press-and-hold through its plots.
        smallHouse.OnMouseDown();
        if (!EventSystem.current.IsPointerOverGameObject() && !Util.showPanel)
        {
            vitricu = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mouseTime = Time.time;

            Util.mouseDown = true;
        }
    }
    void OnMouseUp()
    {
        smallHouse.OnMouseUp();
        // Counts as a tap only if the pointer moved under 0.2 world units and was held under 0.2
        // seconds; longer or farther presses are treated as drags.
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
             if (trangthai == "thuhoach")
            {
                GameController.instance.showCVObj(1, gameObject, EnumGame.LOAI.THUHOACH);
            }
        }
    }
    void OnMouseDrag()
    {
        smallHouse.OnMouseDrag();
    }
    /// <summary>
    /// Same price tiers as the tree: full kcpt above 70% of timept left, then 70%, 50%, 30%,
    /// minimum 1. Example: timept 60, kcpt 4, timeClock 20 gives 4 * 0.5 = 2 gems.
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
            // Saving start time 0 keeps the skip after a reload; ptOdat then finds the time
            // already elapsed.
            PlayerPrefsController.setTimeStartCay(idcongtrinh, loaiCay, idCay, 0);
            ptOdat();
        }
        else
        {
            GameController.instance.showObjText(gameObject.transform.position, Util.checkLanguage() ? "Không đủ đá quý" : "Not enough gem", false);
        }
    }
    /// <summary>
    /// Rebuilds the countdown from the saved start time and (re)starts the tick, stopping any
    /// tick still running so the plot never counts down twice.
    /// </summary>
    private void ptOdat()
    {
        PlayerPrefsController.setTrangthaiCay(idcongtrinh, loaiCay, idCay, "phattrien");
        // A start time later than now (e.g. a clock moved back) counts as finished rather than
        // extending the wait.
        int timeDachay = Util.timeNow() - PlayerPrefsController.getTimeStartCay(idcongtrinh, loaiCay, idCay);
        if (timeDachay < 0)
        {
            timeClock = 0;
        }
        else
        {
            timeClock = timeLife - timeDachay;
        }
        if (chay != null)
        {
            StopCoroutine(chay);
        }
        chay = StartCoroutine(chayPtOdat());
    }
    /// <summary>
    /// Ticks once per second by restarting itself while timeClock is above zero. The crop shows
    /// gd1 just planted, gd2 once past half its growth time, and gd3 when ready.
    /// </summary>
    IEnumerator chayPtOdat()
    {
        if (timeClock <= 0)
        {
            trangthai = "thuhoach";
            anhCay.sprite = caytrong.gd3;
        }
        else
        {
            trangthai = "phattrien";
            anhCay.sprite = timeClock < timeLife * 0.5f ? caytrong.gd2 : caytrong.gd1;
        }

        yield return new WaitForSeconds(1);
        if (timeClock > 0)
        {
            timeClock--;
            chay = StartCoroutine(chayPtOdat());
        }
    }
    /// <summary>
    /// The yield of 2 here must match the +2 room check done before calling this and the "+ 2" text
    /// shown.
    /// </summary>
    private void thuhoach()
    {
        SoundController.instance.playSoundThuhoach();
        GameController.instance.playEff(5, transform.position);
        trangthai = "null";
        anhCay.sprite = null;
        GameController.instance._sinhObjThuhoach(transform.position, idSp, "odat");
        GameController.instance.showObjText(transform.position, Util.checkLanguage() ? "+ 2 " + GameController.instance.dataNongSan.data[idSp].nameV : "+ 2 " + GameController.instance.dataNongSan.data[idSp].nameE, false);
        // The state and a zeroed start time are both saved, so a reload finds the plot idle.
        PlayerPrefsController.setTrangthaiCay(idcongtrinh, loaiCay, idCay, "null");
        PlayerPrefsController.setTimeStartCay(idcongtrinh, loaiCay, idCay, 0);
        // The first wheat harvest ends the ready-at-once rule of Start.
        if (loaiCay == EnumGame.LOAICAY.LUA)
        {
            PlayerPrefsController.setTrongluaFirstApp(1);
        }
        PlayerPrefsController.addKho(idSp, 2);

        PlayerPrefsController.addExp(1);
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "objFollow")
        {
            if (collision.GetComponent<ObjFollow>().loai == EnumGame.LOAI.TUOINUOC && trangthai == "null" && !checkVacham)
            {
                // Blocks repeated trigger hits from the same drag for one second, so one watering
                // charges gold only once.
                StartCoroutine(delayVacham());

                // Watering costs 1 gold; the start time is saved before ptOdat reads it back.
                if ((PlayerPrefsController.getGold() - 1) >= 0)
                {
                    PlayerPrefsController.exceptGold(1);
                    GameController.instance.instanceObjRoihat(gameObject.transform.position, -1, 1);
                    playSoundTuoicay();
                    PlayerPrefsController.setTimeStartCay(idcongtrinh, loaiCay, idCay, Util.timeNow());
                    ptOdat();
                }
                else
                {
                    GameController.instance.showObjText(Util.centerCamera(), Util.checkLanguage() ? "Không đủ vàng" : "Not enough gold", false);
                }
            }
            else
           if (collision.GetComponent<ObjFollow>().loai == EnumGame.LOAI.THUHOACH && trangthai == "thuhoach")
            {
                int slKhoTemp = GameController.instance.getSlKho(Util.khonongsan);
                // Harvest goes ahead only if 2 more items fit in the produce barn's capacity.
                if ((slKhoTemp + 2) <= PlayerPrefsController.getKho(Util.khonongsan))
                {
                    thuhoach();
                }
                else
                {
                    // Disabling the dragged tool's collider stops it from firing the full-barn
                    // message on every further plot it passes.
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
        if (PlayerPrefsController.getOnSound() && GetComponent<AudioSource>())
            GetComponent<AudioSource>().Play();
        GameController.instance.playEff(4, transform.position);
    }
}
