/*
 * Runs the level-up dialog: on enable it plays a sound, writes a congratulation line in Vietnamese
 * or English, and grants the reward row that dataLevel holds for the current level. Rewards are
 * added to the saved totals at once, but their popups start from delayed coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpControll : MonoBehaviour
{
    [SerializeField]
    private Text txtLv;

    [SerializeField]
    private GameObject[] itemRewards;

    [SerializeField]
    private DataLevel dataLevel;

    [SerializeField]
    private GameObject iconReward1;

    [SerializeField]
    private GameObject iconReward2;

    [SerializeField]
    private Sprite iconGold;

    [SerializeField]
    private Sprite iconGem;

    [SerializeField]
    private GameObject groupReward;

    private Sprite iconvp;

    private int countvp;

    private int idvp;

    private int gold;

    private int gem;

    void OnEnable()
    {
        SoundController.instance._playSound(2);
        txtLv.text = Util.checkLanguage() ? "Chúc mừng bạn lên cấp " + PlayerPrefsController.getLevel() : "Congratulations to level up " + PlayerPrefsController.getLevel();
        loadItem();
        Util.checkLevelUp = true;
    }

    private void loadItem()
    {
        // Every slot is hidden first, so a reopened dialog keeps no icons from an earlier level.
        for (int i = 0; i < itemRewards.Length; i++)
        {
            itemRewards[i].SetActive(false);
        }
        iconReward1.SetActive(false);
        iconReward2.SetActive(false);
        // The level number indexes dataLevel.data directly; for example, level 5 reads data[5], so
        // the table needs an entry at every reachable level.
        int level = PlayerPrefsController.getLevel();
        iconvp = dataLevel.data[level].iconVP;
        countvp = dataLevel.data[level].countVP;
        idvp = dataLevel.data[level].idVP;
        gold = dataLevel.data[level].gold;
        gem = dataLevel.data[level].gem;
        // iconReward1 is the first reward slot. A produce item claims it when its icon is set, and
        // gold is shown and granted only while that slot is still hidden. Gem falls back to
        // iconReward2 when the slot is taken. If one row has both a produce icon and gold, only
        // the produce is shown and granted.
        if (iconvp != null && !iconReward1.activeInHierarchy)
        {
            iconReward1.SetActive(true);
            iconReward1.transform.GetChild(0).GetComponent<Image>().sprite = iconvp;
            iconReward1.transform.GetChild(0).GetComponent<Image>().SetNativeSize();
            iconReward1.GetComponent<Text>().text = "+ " + countvp;
            PlayerPrefsController.addKho(idvp, countvp);
            StartCoroutine(delayInstanceVP(iconvp, countvp, Util.checkLanguage() ? GameController.instance.dataNongSan.data[idvp].nameV : GameController.instance.dataNongSan.data[idvp].nameE));
        }
        if (gold > 0 && !iconReward1.activeInHierarchy)
        {
            iconReward1.SetActive(true);
            iconReward1.transform.GetChild(0).GetComponent<Image>().sprite = iconGold;
            iconReward1.transform.GetChild(0).GetComponent<Image>().SetNativeSize();
            iconReward1.GetComponent<Text>().text = "+ " + gold;
            PlayerPrefsController.addGold(gold);
            StartCoroutine(delayInstanceVang(iconGold, gold, Util.checkLanguage() ? "vàng" : "gold"));
        }
        if (gem > 0)
        {
            if (!iconReward1.activeInHierarchy)
            {
                iconReward1.SetActive(true);
                iconReward1.transform.GetChild(0).GetComponent<Image>().sprite = iconGem;
                iconReward1.transform.GetChild(0).GetComponent<Image>().SetNativeSize();
                iconReward1.GetComponent<Text>().text = "+ " + gem;
            }
            else
            {
                iconReward2.SetActive(true);
                iconReward2.GetComponent<Text>().text = "+ " + gem;
            }
            PlayerPrefsController.addGem(gem);
            // The gem popup waits 1.5 s rather than 0.5 s, so it appears a second after the
            // produce or gold popup.
            StartCoroutine(delayInstanceGem(iconGem, gem, Util.checkLanguage() ? "đá quý" : "gem"));
        }
        if (dataLevel.data[level].icons.Length > 0)
        {
            // Each icon fills the itemRewards slot of the same index, so itemRewards needs at
            // least as many entries as the row has icons. When checkShop is set, showChamDo(0,
            // true) runs once per icon.
            for (int i = 0; i < dataLevel.data[level].icons.Length; i++)
            {
                itemRewards[i].SetActive(true);
                itemRewards[i].GetComponent<Image>().sprite = dataLevel.data[level].icons[i];
                itemRewards[i].GetComponent<Image>().SetNativeSize();
                if (dataLevel.data[level].checkShop)
                {
                    GameController.instance.showChamDo(0, true);
                }
            }
        }

        if (dataLevel.data[level].icons.Length == 0)
        {
            // With no icons the group moves up to y -35; with icons it sits at -111.
            groupReward.transform.localPosition = new Vector2(0, -35);
        }
        else
        {
            groupReward.transform.localPosition = new Vector2(0, -111);
        }
    }
    public void btnCloseDialogLevelUpClick()
    {
        GameController.instance.closeDialog(gameObject, false);
        // Only while the tutorial flag is on and Util.vitri equals 16 does closing continue the
        // dialogue with talk12.
        if (PlayerPrefsController.getHuongdan())
        {
            if (Util.vitri == 16)
            {
                Noichuyen.instance.talk12();
            }
        }
    }
    /// <summary>
    /// These coroutines run on this component, so deactivating the dialog before the wait ends
    /// cancels the popup.
    /// </summary>
    IEnumerator delayInstanceVang(Sprite icon, int value, string namevp)
    {
        yield return new WaitForSeconds(0.5f);
        GameController.instance.instanceObjNhan(Util.centerCamera(), icon, value, namevp);
    }
    IEnumerator delayInstanceVP(Sprite icon, int value, string namevp)
    {
        yield return new WaitForSeconds(0.5f);
        GameController.instance.instanceObjNhan(Util.centerCamera(), icon, value, namevp);
    }
    IEnumerator delayInstanceGem(Sprite icon, int value, string namevp)
    {
        yield return new WaitForSeconds(1.5f);
        GameController.instance.instanceObjNhan(Util.centerCamera(), icon, value, namevp);
    }
}
