using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The quest panel: shows the current quest (PlayerPrefsController.getNhiemvu()) with its progress,
/// and the quest dialog's button completes it for the next one. After the last quest the saved id
/// is listNhiemvu.Length and the panel says that every quest is done (no wrap).
/// </summary>
public class NhiemvuControll : MonoBehaviour
{
    public static NhiemvuControll instance;

    [SerializeField]
    private ItemNhiemvu[] listNhiemvu;

    [SerializeField]
    private Text txtName;

    [SerializeField]
    private Image imgIcon;

    /// <summary>
    /// Progress lines in this order: built, harvested, sold. A line is shown only for a kind the
    /// quest has.
    /// </summary>
    [SerializeField]
    private Text[] txtTiendo;

    /// <summary>
    /// The same object as GameController's imgTick: while it is on, the quest button opens
    /// dialogInforNv.
    /// </summary>
    [SerializeField]
    private GameObject imgTick;

    [SerializeField]
    private GameObject dialogInforNv;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // The tick must match the saved progress before the quest button is first pressed.
        checkNhiemvu(PlayerPrefsController.getNhiemvu());
    }

    public void checkNhiemvu(int id)
    {
        if (id >= listNhiemvu.Length)
        {
            txtName.text = Util.checkLanguage() ? "Đã hoàn thành tất cả nhiệm vụ" : "All quests completed";
            imgIcon.sprite = null;
            for (int i = 0; i < txtTiendo.Length; i++)
            {
                txtTiendo[i].gameObject.SetActive(false);
            }
            imgTick.SetActive(false);
            return;
        }
        ItemNhiemvu nv = listNhiemvu[id];
        txtName.text = Util.checkLanguage() ? nv.nameV : nv.nameE;
        imgIcon.sprite = nv.icon;
        showTiendo(txtTiendo[0], Util.checkLanguage() ? "Xây dựng: " : "Build: ", PlayerPrefsController.getBuilding(nv.tagBuilding), nv.countBuilding);
        showTiendo(txtTiendo[1], Util.checkLanguage() ? "Thu hoạch: " : "Harvest: ", PlayerPrefsController.getNvThuhoach(nv.idThuhoach), nv.countThuhoach);
        showTiendo(txtTiendo[2], Util.checkLanguage() ? "Bán: " : "Sell: ", PlayerPrefsController.getNvBanhang(nv.idCell), nv.countCell);
        imgTick.SetActive(checkHoanthanh(nv));
    }

    /// <summary>
    /// The quest dialog's "COMPLETE MISSION" button.
    /// </summary>
    public void btnHoanthanhClick()
    {
        int id = PlayerPrefsController.getNhiemvu();
        if (id < listNhiemvu.Length && checkHoanthanh(listNhiemvu[id]))
        {
            id++;
            PlayerPrefsController.setNhiemvu(id);
            if (id < listNhiemvu.Length)
            {
                // The new quest counts only what is harvested or sold from now on; buildings count
                // as they stand.
                ItemNhiemvu nv = listNhiemvu[id];
                if (nv.countThuhoach > 0)
                {
                    PlayerPrefsController.removeThuhoach(nv.idThuhoach);
                }
                if (nv.countCell > 0)
                {
                    PlayerPrefsController.removeBanhang(nv.idCell);
                    // A selling quest brings its own order into slot 0.
                    OrderControll.instance.newOrderNhiemvu(nv.idCell, nv.countCell);
                }
            }
            PlayerPrefsController.addDailyTask(Util.htnhiemvu, 1);
            GameController.instance.closeDialog(dialogInforNv, false);
            checkNhiemvu(id);
        }
    }

    private bool checkHoanthanh(ItemNhiemvu nv)
    {
        if (nv.countBuilding > 0 && PlayerPrefsController.getBuilding(nv.tagBuilding) < nv.countBuilding)
        {
            return false;
        }
        if (nv.countThuhoach > 0 && PlayerPrefsController.getNvThuhoach(nv.idThuhoach) < nv.countThuhoach)
        {
            return false;
        }
        if (nv.countCell > 0 && PlayerPrefsController.getNvBanhang(nv.idCell) < nv.countCell)
        {
            return false;
        }
        return true;
    }

    private void showTiendo(Text txt, string label, int dem, int target)
    {
        txt.gameObject.SetActive(target > 0);
        // The count stops at the target, so 12 harvested of 10 shows "10/10".
        txt.text = label + (dem > target ? target : dem) + "/" + target;
    }
}
