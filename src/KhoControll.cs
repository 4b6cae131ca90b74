using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The warehouse dialog: tab 0 the barn (khonongsan, farm goods), tab 1 the storehouse
/// (khosanpham, products). Lists what is stored, shows used/capacity, and upgrades the capacity for
/// gems.
/// </summary>
public class KhoControll : MonoBehaviour
{
    /// <summary>
    /// Row prefab, kept outside content: ItemKho, child 0 the icon, child 1 the count.
    /// </summary>
    [SerializeField]
    private GameObject itemKho;

    [SerializeField]
    private Transform content;

    [SerializeField]
    private GameObject txtNoMaterials;

    [SerializeField]
    private Text txtSlKho;

    [SerializeField]
    private Text txtGemNangcap;

    /// <summary>
    /// The selected mark of each tab button.
    /// </summary>
    [SerializeField]
    private GameObject[] tabOn;

    /// <summary>
    /// Ids below this are farm goods.
    /// </summary>
    [SerializeField]
    private int idEndnongsan;

    /// <summary>
    /// The upgrade costs gemLevel times the warehouse's level and adds slNangcap places.
    /// </summary>
    [SerializeField]
    private int gemLevel;

    [SerializeField]
    private int slNangcap;

    private int idTab;
    private string nameKho;

    public void btnTabClick(int id)
    {
        idTab = id;
        nameKho = id == 0 ? Util.khonongsan : Util.khosanpham;
        for (int i = 0; i < tabOn.Length; i++)
        {
            tabOn[i].SetActive(i == id);
        }
        for (int i = content.childCount - 1; i >= 0; i--)
        {
            Destroy(content.GetChild(i).gameObject);
        }
        DataNongSan dataNongSan = GameController.instance.dataNongSan;
        int start = id == 0 ? 0 : idEndnongsan;
        int end = id == 0 ? idEndnongsan : dataNongSan.data.Length;
        int dem = 0;
        for (int i = start; i < end; i++)
        {
            if (PlayerPrefsController.getVpKho(i) > 0)
            {
                GameObject item = Instantiate(itemKho, content.position, Quaternion.identity, content);
                item.GetComponent<ItemKho>().idsp = i;
                item.transform.GetChild(0).GetComponent<Image>().sprite = dataNongSan.data[i].icon;
                item.transform.GetChild(0).GetComponent<Image>().SetNativeSize();
                item.transform.GetChild(1).GetComponent<Text>().text = PlayerPrefsController.getVpKho(i) + "";
                dem++;
            }
        }
        txtNoMaterials.SetActive(dem == 0);
        txtSlKho.text = GameController.instance.getSlKho(nameKho) + "/" + PlayerPrefsController.getKho(nameKho);
        txtGemNangcap.text = getGemNangcap() + "";
    }

    public void btnNangcapClick()
    {
        int gem = getGemNangcap();
        if (PlayerPrefsController.getGem() >= gem)
        {
            PlayerPrefsController.exceptGem(gem);
            GameController.instance.instanceObjTru(Util.centerCamera(), GameController.instance.iconGem, gem, Util.checkLanguage() ? "đá quý" : "gem");
            PlayerPrefsController.addLevelKho(nameKho);
            PlayerPrefsController.setKho(nameKho, PlayerPrefsController.getKho(nameKho) + slNangcap);
            btnTabClick(idTab);
        }
        else
        {
            GameController.instance.showObjText(Util.centerCamera(), Util.checkLanguage() ? "Không đủ đá quý" : "Not enough gem", true);
        }
    }

    private int getGemNangcap()
    {
        // Level 1 (the start) costs gemLevel, level 2 twice that, and so on.
        return gemLevel * PlayerPrefsController.getLevelKho(nameKho);
    }
}
