/*
 * Runs a four-tab building shop. On enable it reads the shop data from GameController, reopens the
 * last selected tab, shows gold and gems, and fills each tab's item slots from a fixed range of
 * data indices. An item's unlock level depends on how many of that building the player already
 * owns, so the slot lock overlays and the buy check both go through getLevelUnlock. Buying spawns
 * the prefab at the camera centre under tfInstanceAllObj, marks it as newly placed and hides the
 * shop. btnTabClick must run before the arrow buttons, because it sets scrollRect.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ShopControll : MonoBehaviour
{
    /// <summary>
    /// The per-tab image and sprite arrays run parallel to scrollTab. btnTabClick loops over
    /// imgBgrTab.Length, so the others need at least that many entries.
    /// </summary>
    [SerializeField] Image[] imgIconTab;
    [SerializeField] Image[] imgBgrTab;
    [SerializeField] Sprite[] spIconTabOn, spIconTabOff;
    [SerializeField] Sprite spTabOn, spTabOff;
    [SerializeField] GameObject[] scrollTab;
    [SerializeField] Transform tfInstanceAllObj;
    [SerializeField] Text txtGold, txtGem;
    DataShop dataShop;
    /// <summary>
    /// Remembers the selected tab across disable and enable, starting at tab 0.
    /// </summary>
    int idTabOld;
    /// <summary>
    /// Set only by btnTabClick and read by the two arrow buttons.
    /// </summary>
    ScrollRect scrollRect;
    /// <summary>
    /// Data indices from this value upward get no build counter and no count-based lock in
    /// loadItemShop; it is also the first index loaded into the fourth tab.
    /// </summary>
    int idstartTrangtri = 23;

    private void OnEnable()
    {
        dataShop = GameController.instance.dataShop;
        btnTabClick(idTabOld);
        txtGold.text = "" + PlayerPrefsController.getGold();
        txtGem.text = "" + PlayerPrefsController.getGem();
        // The ranges include both ends. Tab 0 fills 10 slots, so its content object needs at least
        // that many children.
        loadItemShop(scrollTab[0].transform, 0, 9);
        loadItemShop(scrollTab[1].transform, 10, 17);
        loadItemShop(scrollTab[2].transform, 18, 22);
        loadItemShop(scrollTab[3].transform, idstartTrangtri, 28);
    }

    public void btnTabClick(int id)
    {
        // Every tab is first set to its off look and hidden, so only the chosen tab ends up
        // highlighted and active. SetNativeSize resizes each image to its new sprite.
        for (int i = 0; i < imgBgrTab.Length; i++)
        {
            imgBgrTab[i].sprite = spTabOff;
            imgBgrTab[i].SetNativeSize();
            imgIconTab[i].sprite = spIconTabOff[i];
            imgIconTab[i].SetNativeSize();
            scrollTab[i].SetActive(false);
        }
        idTabOld = id;
        imgBgrTab[id].sprite = spTabOn;
        imgBgrTab[id].SetNativeSize();
        imgIconTab[id].sprite = spIconTabOn[id];
        imgIconTab[id].SetNativeSize();
        scrollTab[id].SetActive(true);
        scrollRect = scrollTab[id].GetComponent<ScrollRect>();
    }

    /// <summary>
    /// Runs three checks in order: unlock level, remaining build capacity for the tag, then gold.
    /// Each failure shows a message in the current language at the shop's position.
    /// </summary>
    public void btnItemShopClick(int id)
    {
        if (PlayerPrefsController.getLevel() >= getLevelUnlock(id))
        {
            if (PlayerPrefsController.checkBuilding(dataShop.data[id].obj.tag))
            {
                if (PlayerPrefsController.getGold() >= dataShop.data[id].giamua)
                {
                    // The price is stored in Util.giamua, and no gold is taken here.
                    Util.giamua = dataShop.data[id].giamua;
                    GameObject actObj = Instantiate(dataShop.data[id].obj, Util.centerCamera(), Quaternion.identity, tfInstanceAllObj);
                    actObj.GetComponent<SmallHouse>().checkInstance = true;
                    // The new building's id is the current count of buildings with its tag.
                    actObj.GetComponent<SmallHouse>().idcongtrinh = PlayerPrefsController.getBuilding(actObj.tag);
                    if (Util.checkTagNhamay(actObj.tag))
                    {
                        actObj.GetComponent<NhamayControll>().idNhamay = PlayerPrefsController.getBuilding(actObj.tag);
                    }
                    gameObject.SetActive(false);
                    Util.showPanel = false;
                    Util.checkInstance = true;
                }
                else
                {
                    GameController.instance.showObjText(gameObject.transform.position, Util.checkLanguage() ? "Không đủ đá vàng" : "Not enough gold", true);
                }
            }
            else
            {
                GameController.instance.showObjText(gameObject.transform.position, Util.checkLanguage() ? "Đã xây hết công trình" : "Construction has been completed", true);
            }
        }
        else
        {
            GameController.instance.showObjText(gameObject.transform.position, Util.checkLanguage() ? "Mở khóa cấp " + getLevelUnlock(id) : "Unlock level " + getLevelUnlock(id), true);

        }
    }

    /// <summary>
    /// Scrolls right by giving the list a leftward velocity. When the list is at rest, it first
    /// nudges the normalized position by 0.01.
    /// </summary>
    public void btnNextLick()
    {
        if (scrollRect.velocity.x == 0)
        {
            scrollRect.horizontalNormalizedPosition += 0.01f;
        }
        scrollRect.velocity = new Vector2(-1000, 0);
    }

    /// <summary>
    /// This is the mirror of btnNextLick: it scrolls left with a rightward velocity.
    /// </summary>
    public void btnNextPri()
    {
        if (scrollRect.velocity.x == 0)
        {
            scrollRect.horizontalNormalizedPosition -= 0.01f;
        }
        scrollRect.velocity = new Vector2(1000, 0);
    }

    /// <summary>
    /// Slots are the children of scrollshow's first grandchild. They are first sorted by name, so
    /// data index i fills the slot at position i minus idstart. After filling, they are sorted
    /// again by unlock level, lowest first. OrderBy is stable, so slots with equal levels keep
    /// their name order.
    /// </summary>
    private void loadItemShop(Transform scrollshow, int idstart, int idend)
    {
        GameObject[] goArray = new GameObject[scrollshow.transform.GetChild(0).GetChild(0).childCount];
        for (int i = 0; i < scrollshow.transform.GetChild(0).GetChild(0).childCount; i++)
        {
            goArray[i] = scrollshow.GetChild(0).GetChild(0).GetChild(i).gameObject;
        }
        var sortArrayAlphabet = goArray.OrderBy(go => go.name).ToArray();
        for (int idxArray = 0; idxArray < sortArrayAlphabet.Length; idxArray++)
        {
            sortArrayAlphabet[idxArray].transform.SetSiblingIndex(idxArray);
        }
        // Slot children are used by position: 0 icon, 1 name, 2 price, 3 lock overlay, 4 count
        // text.
        int idShow = 0;
        for (int i = idstart; i <= idend; i++)
        {
            // The lock overlay shows while the player's level is below the item's current unlock
            // level.
            if (PlayerPrefsController.getLevel() < getLevelUnlock(i))
            {
                scrollshow.GetChild(0).GetChild(0).GetChild(idShow).GetChild(3).gameObject.SetActive(true);
            }
            else
            {
                scrollshow.GetChild(0).GetChild(0).GetChild(idShow).GetChild(3).gameObject.SetActive(false);
            }
            // Only indices below idstartTrangtri show a built/limit count, such as "1/2". When the
            // count equals the limit, the lock overlay is shown as well.
            if (i < idstartTrangtri)
            {
                scrollshow.GetChild(0).GetChild(0).GetChild(idShow).GetChild(4).gameObject.SetActive(true);
                scrollshow.GetChild(0).GetChild(0).GetChild(idShow).GetChild(4).GetComponent<Text>().text = PlayerPrefsController.getBuilding(dataShop.data[i].obj.tag) + "/" + getCountBuilding(dataShop.data[i].obj.tag);
                if (PlayerPrefsController.getBuilding(dataShop.data[i].obj.tag) == getCountBuilding(dataShop.data[i].obj.tag))
                {
                    scrollshow.GetChild(0).GetChild(0).GetChild(idShow).GetChild(3).gameObject.SetActive(true);
                }
            }
            else
            {
                scrollshow.GetChild(0).GetChild(0).GetChild(idShow).GetChild(4).gameObject.SetActive(false);
            }
            showItemShop(scrollshow.GetChild(0).GetChild(0).GetChild(idShow).gameObject,
                getIconShopByLevel(i),
                Util.checkLanguage() ? dataShop.data[i].nameV : dataShop.data[i].nameE,
                dataShop.data[i].giamua);
            // The unlock level stored here is the key for the sort that follows.
            scrollshow.GetChild(0).GetChild(0).GetChild(idShow).GetComponent<LevelSortItemShop>().levelUnlock = getLevelUnlock(i);
            idShow++;
        }
        var sortArrayLevel = goArray.OrderBy(go => go.GetComponent<LevelSortItemShop>().levelUnlock).ToArray();
        for (int idxArray = 0; idxArray < sortArrayLevel.Length; idxArray++)
        {
            sortArrayLevel[idxArray].transform.SetSiblingIndex(idxArray);
        }
    }

    /// <summary>
    /// This compares the first-build levelUnlock, not getLevelUnlock. The unlocked icon therefore
    /// stays shown after the first level is reached, even if the next copy needs a higher level.
    /// </summary>
    private Sprite getIconShopByLevel(int id)
    {
        if (dataShop.data[id].levelUnlock <= PlayerPrefsController.getLevel())
        {
            return dataShop.data[id].icon;
        }
        return dataShop.data[id].icon_lock;
    }

    private void showItemShop(GameObject item, Sprite icon, string name, int giamua)
    {
        item.transform.GetChild(0).GetComponent<Image>().sprite = icon;
        item.transform.GetChild(1).GetComponent<Text>().text = name;
        item.transform.GetChild(2).GetComponent<Text>().text = giamua + "";
    }

    /// <summary>
    /// Indices 7 to 9 switch to levelUnlock2 only after more than one copy is built, while all
    /// others switch after the first. For example, index 3 with one built uses levelUnlock2. Index
    /// 8 with one built still uses levelUnlock, and with two built it uses levelUnlock2.
    /// </summary>
    private int getLevelUnlock(int id)
    {
        if (id >= 7 && id <= 9)
        {
            if (PlayerPrefsController.getBuilding(dataShop.data[id].obj.tag) > 1)
            {
                return dataShop.data[id].levelUnlock2;
            }
            else
            {
                return dataShop.data[id].levelUnlock;
            }
        }
        if (PlayerPrefsController.getBuilding(dataShop.data[id].obj.tag) > 0)
        {
            return dataShop.data[id].levelUnlock2;
        }
        return dataShop.data[id].levelUnlock;
    }

    public int getCountBuilding(string tagObj)
    {
        // Tags accepted by Util.checkTagCayln may be built four times, all others twice; the shop
        // shows this as the limit, for example "1/2".
        if (Util.checkTagCayln(tagObj))
        {
            return 4;
        }
        return 2;
    }
}
