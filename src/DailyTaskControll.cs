using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The daily task tab: six counters against their targets, the points they earn, and five point
/// boxes at 20, 40, 60, 80 and 100. Sits on the daily dialog's root next to DailyGiftControll.
/// </summary>
public class DailyTaskControll : MonoBehaviour
{
    public static DailyTaskControll instance;

    /// <summary>
    /// One row per task, in the order of keys: child 0 name, child 1 count "3/10", child 2 points
    /// "+20", child 3 the done mark.
    /// </summary>
    [SerializeField]
    private GameObject[] itemTasks;

    [SerializeField]
    private int[] targets;

    [SerializeField]
    private int[] points;

    [SerializeField]
    private Text txtPts;

    /// <summary>
    /// Box i opens at (i + 1) * 20 points: child 1 shows it can be taken, child 2 that it was.
    /// </summary>
    [SerializeField]
    private GameObject[] boxes;

    [SerializeField]
    private int[] goldBox;

    [SerializeField]
    private int[] gemBox;

    private static string[] keys = { Util.thnongsan, Util.thsanpham, Util.guidonhang, Util.choan, Util.htnhiemvu, Util.xemvideo };
    private static string[] namesV = { "Thu hoạch nông sản", "Sản xuất sản phẩm", "Giao đơn hàng", "Cho vật nuôi ăn", "Hoàn thành nhiệm vụ", "Xem video" };
    private static string[] namesE = { "Harvest farm goods", "Make products", "Deliver orders", "Feed animals", "Complete quests", "Watch videos" };

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The new-day check, run by GameController at launch and by DailyGiftControll each time the
    /// daily dialog opens: a new calendar day clears the counters, the points and the boxes, and
    /// moves the daily gift on when today's was taken.
    /// </summary>
    public static void checkNgayMoi()
    {
        System.DateTime now = System.DateTime.Now;
        if (PlayerPrefsController.getDayGame(now.Month, now.Year) != now.Day)
        {
            PlayerPrefsController.setDayGame(now.Day, now.Month, now.Year);
            for (int i = 0; i < keys.Length; i++)
            {
                PlayerPrefsController.setDailyTask(keys[i], 0);
            }
            PlayerPrefsController.setPts(0);
            for (int i = 0; i < 5; i++)
            {
                PlayerPrefsController.setReceived(i, 0);
            }
            if (PlayerPrefsController.checkDayDaNhan(PlayerPrefsController.getDayNextThuongngay()))
            {
                PlayerPrefsController.setDayNextThuongngay(PlayerPrefsController.getDayNextThuongngay() + 1);
            }
        }
    }

    /// <summary>
    /// Run by PlayerPrefsController.addDailyTask at each count: stores the points today's counters
    /// earn and lets GameController.checkChamdoDaily show the red dot for a box they open, before
    /// the dialog is ever opened. The dialog may not have woken yet, so it is reached through
    /// GameController's dialog[6].
    /// </summary>
    public static void luuPts()
    {
        PlayerPrefsController.setPts(GameController.instance.dialog[6].GetComponent<DailyTaskControll>().tinhPts());
        GameController.instance.checkChamdoDaily();
    }

    /// <summary>
    /// Each task at its target earns its points.
    /// </summary>
    private int tinhPts()
    {
        int pts = 0;
        for (int i = 0; i < keys.Length; i++)
        {
            if (PlayerPrefsController.getDailyTask(keys[i]) >= targets[i])
            {
                pts += points[i];
            }
        }
        return pts;
    }

    public void loadDailyTask()
    {
        for (int i = 0; i < keys.Length; i++)
        {
            int dem = PlayerPrefsController.getDailyTask(keys[i]);
            itemTasks[i].transform.GetChild(0).GetComponent<Text>().text = Util.checkLanguage() ? namesV[i] : namesE[i];
            itemTasks[i].transform.GetChild(1).GetComponent<Text>().text = (dem > targets[i] ? targets[i] : dem) + "/" + targets[i];
            itemTasks[i].transform.GetChild(2).GetComponent<Text>().text = "+" + points[i];
            itemTasks[i].transform.GetChild(3).gameObject.SetActive(dem >= targets[i]);
        }
        int pts = tinhPts();
        // GameController.checkChamdoDaily reads the stored sum for the red dot.
        PlayerPrefsController.setPts(pts);
        txtPts.text = pts + "";
        for (int i = 0; i < boxes.Length; i++)
        {
            boxes[i].transform.GetChild(1).gameObject.SetActive(pts >= (i + 1) * 20 && !PlayerPrefsController.getReceived(i));
            boxes[i].transform.GetChild(2).gameObject.SetActive(PlayerPrefsController.getReceived(i));
        }
    }

    /// <summary>
    /// Box buttons, wired with their index 0-4.
    /// </summary>
    public void btnBoxClick(int id)
    {
        if (PlayerPrefsController.getReceived(id))
        {
            GameController.instance.showObjText(Util.centerCamera(), Util.checkLanguage() ? "Đã nhận phần thưởng này" : "Already received", true);
        }
        else if (PlayerPrefsController.getPts() < (id + 1) * 20)
        {
            GameController.instance.showObjText(Util.centerCamera(), Util.checkLanguage() ? "Cần " + (id + 1) * 20 + " điểm" : "Needs " + (id + 1) * 20 + " points", true);
        }
        else
        {
            PlayerPrefsController.setReceived(id, 1);
            if (goldBox[id] > 0)
            {
                PlayerPrefsController.addGold(goldBox[id]);
                GameController.instance.instanceObjNhan(Util.centerCamera(), GameController.instance.iconGold, goldBox[id], Util.checkLanguage() ? "vàng" : "gold");
            }
            if (gemBox[id] > 0)
            {
                PlayerPrefsController.addGem(gemBox[id]);
                GameController.instance.instanceObjNhan(Util.centerCamera(), GameController.instance.iconGem, gemBox[id], Util.checkLanguage() ? "đá quý" : "gem");
            }
            loadDailyTask();
        }
    }
}
