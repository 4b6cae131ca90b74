/*
 * Runs a reward dialog that offers gold, gem or a produce item through a rewarded video. Amounts
 * are rolled each time it opens. The pressed button's id is stored and the ad is started, and that
 * id later drives what showDialogNhanthuong displays and what btnReceviClick grants.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardControll : MonoBehaviour
{
    [SerializeField]
    private Text txtGold;

    [SerializeField]
    private Text txtGem;

    [SerializeField]
    private Text txtVP;

    [SerializeField]
    private Text txtGoldMain;

    [SerializeField]
    private Text txtGemMain;

    public int gold, gem, slvp, idvp;

    public int idbtnClick;

    [SerializeField]
    private GameObject dialogNhanthuong;

    void OnEnable()
    {
        // At level 7, gold is 700. Integer Random.Range excludes its upper bound, so gem is 3–5,
        // slvp is 1–3 and idvp is 49, 50 or 51.
        gold = 100 * PlayerPrefsController.getLevel();
        gem = Random.Range(3, 6);
        slvp = Random.Range(1, 4);
        idvp = Random.Range(49, 52);
        txtGold.text = "+" + gold;
        txtGem.text = "+" + gem;
        txtVP.text = "+" + slvp;
        txtGoldMain.text = PlayerPrefsController.getGold() + "";
        txtGemMain.text = PlayerPrefsController.getGem() + "";
    }

    public void btnRewarClick(int id)
    {
        // The grant happens in a later call that sees only this field, so the id must be stored
        // before the ad starts.
        idbtnClick = id;
        MobileRewardVideoAd.instance.ButtonGift();
    }

    public void btnReceviClick(GameObject dialog)
    {
        // Ids 0, 1 and 2 grant gold, gem and produce. Any other id grants nothing, but the video
        // daily task still counts and both dialogs close.
        switch (idbtnClick)
        {
            case 0:
                PlayerPrefsController.addGold(gold);
                GameController.instance.instanceObjNhan(Util.centerCamera(), getIconByIdbtn(idbtnClick), gold, Util.checkLanguage() ? "vàng" : "gold");
                break;
            case 1:
                PlayerPrefsController.addGem(gem);
                GameController.instance.instanceObjNhan(Util.centerCamera(), getIconByIdbtn(idbtnClick), gem, Util.checkLanguage() ? "đá quý" : "gem");
                break;
            case 2:
                PlayerPrefsController.addKho(idvp, slvp);
                GameController.instance.instanceObjNhan(Util.centerCamera(), getIconByIdbtn(idbtnClick), slvp, Util.checkLanguage() ? GameController.instance.dataNongSan.data[idvp].nameV : GameController.instance.dataNongSan.data[idvp].nameE);
                break;
        }
        PlayerPrefsController.addDailyTask(Util.xemvideo, 1);
        GameController.instance.closeDialog(dialog, true);
        GameController.instance.closeDialog(gameObject, false);
    }

    public void showDialogNhanthuong()
    {
        dialogNhanthuong.SetActive(true);
        // The icon must stay at child 2 of the first child, with its amount Text as that icon's
        // first child.
        dialogNhanthuong.transform.GetChild(0).GetChild(2).GetComponent<Image>().sprite = getIconByIdbtn(idbtnClick);
        dialogNhanthuong.transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<Text>().text = "+" + getRewardByIdbtn(idbtnClick);
    }

    private Sprite getIconByIdbtn(int idbtn)
    {
        switch (idbtn)
        {
            case 1:
                return GameController.instance.iconGem;
            case 2:
                return GameController.instance.dataNongSan.data[idvp].icon;
            default:
                return GameController.instance.iconGold;
        }
    }
    private int getRewardByIdbtn(int btn)
    {
        switch (idbtnClick)
        {
            case 1:
                return gem;
            case 2:
                return slvp;
            default:
                return gold;
        }
    }
}
