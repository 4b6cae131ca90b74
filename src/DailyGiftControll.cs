using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On the daily dialog's root (GameController.dialog[6], Noichuyen's dialogDailyGif): tab 0 the
/// daily tasks, tab 1 the eight-day gift calendar. Today's gift is getDayNextThuongngay() and is
/// taken once.
/// </summary>
public class DailyGiftControll : MonoBehaviour
{
    /// <summary>
    /// Tab panels: 0 the tasks, 1 the gifts (child 0 / child 3 of this object).
    /// </summary>
    [SerializeField]
    private GameObject[] tabs;

    /// <summary>
    /// Child 0 of the gift panel; child i is day i: child 0 icon, child 1 amount, child 2 the taken
    /// mark, child 3 today's mark. The tutorial's hand points at day 0.
    /// </summary>
    [SerializeField]
    private Transform listNgay;

    [SerializeField]
    private int[] goldNgay;

    [SerializeField]
    private int[] gemNgay;

    /// <summary>
    /// The task tab's controller on this same object, referenced so the order of Awake calls does
    /// not matter.
    /// </summary>
    [SerializeField]
    private DailyTaskControll dailyTask;

    void OnEnable()
    {
        DailyTaskControll.checkNgayMoi();
        // Opens on the tasks; the tutorial switches to the gifts right after.
        btnTabClick(0);
    }

    public void btnTabClick(int id)
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].SetActive(i == id);
        }
        if (id == 0)
        {
            dailyTask.loadDailyTask();
        }
        else
        {
            loadQua();
        }
    }

    private void loadQua()
    {
        int ngay = PlayerPrefsController.getDayNextThuongngay();
        for (int i = 0; i < goldNgay.Length; i++)
        {
            Transform item = listNgay.GetChild(i);
            // A day gives gold or gem; the icon and amount show the one it has.
            item.GetChild(0).GetComponent<Image>().sprite = goldNgay[i] > 0 ? GameController.instance.iconGold : GameController.instance.iconGem;
            item.GetChild(1).GetComponent<Text>().text = "+" + (goldNgay[i] > 0 ? goldNgay[i] : gemNgay[i]);
            item.GetChild(2).gameObject.SetActive(PlayerPrefsController.checkDayDaNhan(i));
            item.GetChild(3).gameObject.SetActive(i == ngay && !PlayerPrefsController.checkDayDaNhan(i));
        }
    }

    /// <summary>
    /// Day buttons, wired with their day 0-7.
    /// </summary>
    public void btnNhanQuaClick(int id)
    {
        if (PlayerPrefsController.checkDayDaNhan(id))
        {
            GameController.instance.showObjText(Util.centerCamera(), Util.checkLanguage() ? "Đã nhận quà ngày này" : "Already received", true);
        }
        else if (id != PlayerPrefsController.getDayNextThuongngay())
        {
            GameController.instance.showObjText(Util.centerCamera(), Util.checkLanguage() ? "Chưa đến ngày nhận quà" : "Not available yet", true);
        }
        else
        {
            PlayerPrefsController.setDayDaNhan(id, 1);
            loadQua();
            // Closing first also removes the tutorial's hand; the reward pop-up comes after, since
            // closeDialog destroys GameController's current pop-up.
            GameController.instance.closeDialog(gameObject, false);
            if (goldNgay[id] > 0)
            {
                PlayerPrefsController.addGold(goldNgay[id]);
                GameController.instance.instanceObjNhan(Util.centerCamera(), GameController.instance.iconGold, goldNgay[id], Util.checkLanguage() ? "vàng" : "gold");
            }
            if (gemNgay[id] > 0)
            {
                PlayerPrefsController.addGem(gemNgay[id]);
                GameController.instance.instanceObjNhan(Util.centerCamera(), GameController.instance.iconGem, gemNgay[id], Util.checkLanguage() ? "đá quý" : "gem");
            }
        }
    }
}
