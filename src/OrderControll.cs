/*
 * Runs the order board. Orders are loaded from PlayerPrefsController, and each slot is marked
 * ready when stock covers every ingredient. Tapping the object opens a dialog where orders can be
 * inspected, sent or replaced. Sending deducts the ingredients, stores the reward and starts the
 * balloon departure; for 22 seconds checkSendOrder blocks further sends. checkNhanOrder then marks
 * the reward as waiting, and collecting it, by a tap or before the next send, plays the pay-out
 * and credits gold and exp. Tutorial mode from getHuongdan limits which actions run and moves the
 * hand pointer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;
public class OrderControll : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so other scripts must not use it before this object's Start has run.
    /// </summary>
    public static OrderControll instance;
    [SerializeField]
    private GameObject[] spOrderShow;
    [SerializeField]
    private GameObject[] arBtnOrder;
    [SerializeField]
    private GameObject[] itemOrders;
    [SerializeField]
    private Text txtGold;
    [SerializeField]
    private Text txtExp;
    [SerializeField]
    private GameObject dialogOrder;
    [SerializeField]
    private Animator animKhicau;
    [SerializeField]
    private Transform khicau;
    public List<Order> listOrders;

    int idBtnClick;
    /// <summary>
    /// True while the balloon is away, for 22 seconds after a send; it is not saved, so after a
    /// reload it starts false.
    /// </summary>
    bool checkSendOrder;
    /// <summary>
    /// True while a sent order's reward waits to be collected.
    /// </summary>
    bool checkNhanOrder;
    Vector3 vitricu;
    float mouseTime;
    /// <summary>
    /// Set once an order is picked during the tutorial; btnSendClick advances the tutorial only
    /// after that.
    /// </summary>
    bool checkClickOrder;
    bool runcheck;
    private void Start()
    {
        instance = this;
        // A send saved from an earlier session means its reward is waiting, so the balloon is
        // shown as back and collection is allowed at once.
        if (PlayerPrefsController.checkSendOrder())
        {
            animKhicau.SetTrigger("tienhang");
            checkSendOrder = false;
            checkNhanOrder = true;
        }
        loadDefaultOrder();
        checkOrder();
    }

    private void OnMouseDown()
    {
        if(!EventSystem.current.IsPointerOverGameObject() && !Util.showPanel)
        {
            vitricu = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mouseTime = Time.time;
            Util.mouseDown = true;
        }    
    }

    public void OnMouseUp()
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            // Counts as a tap only if the pointer moved under 0.2 world units in under 0.2 seconds
            // and no drag is flagged; a 0.3 second hold does nothing.
            if (Vector3.Distance(vitricu, Camera.main.ScreenToWorldPoint(Input.mousePosition)) < 0.2F && Time.time - mouseTime < 0.2F && !Util.checkDiChuyen)
            {
                GameController.instance.delayMouseDown();
                if (!PlayerPrefsController.getHuongdan())
                {
                    if (checkNhanOrder && !checkSendOrder)
                    {
                        nhantienhang();
                        _camView(transform.GetChild(0).position);
                    }
                    else
                    {
                        dialogOrder.SetActive(true);
                        btnOrderClick(0);
                        Util.showPanel = true;
                    }    
                }
                else
                {
                    // In the tutorial, only collection at Util.vitri 15 is allowed, and it
                    // advances the dialogue after 2 seconds.
                    if(checkNhanOrder && !checkSendOrder && Util.vitri == 15)
                    {
                        nhantienhang();
                        StartCoroutine(delayTalk11());
                    }
                    else
                        GameController.instance.showObjText(khicau.position, Util.checkLanguage() ? "Khinh khí cầu chưa về" : "Airship has not arrived yet", false);
                }
            }
        }
    }

    void loadDefaultOrder()
    {
        // Indexes arBtnOrder with spOrderShow's length, so both arrays must be the same length.
        for(int i = 0; i < spOrderShow.Length; i++)
        {
            spOrderShow[i].transform.GetChild(0).gameObject.SetActive(false);
            arBtnOrder[i].transform.GetChild(2).gameObject.SetActive(false);
        }    
    }    

    public void checkOrder()
    {
        Debug.Log("=======>checkOrder");
        listOrders = PlayerPrefsController.getListOrder();
        List<int> readyOrders = new List<int>();
        // Only the first six orders are evaluated, so listOrders and arBtnOrder need at least six
        // entries.
        for (int i = 0; i < 6; i++)
        {
            arBtnOrder[i].transform.GetChild(0).GetChild(0).GetComponent<Text>().text = listOrders[i].gold + "";
            arBtnOrder[i].transform.GetChild(1).GetChild(0).GetComponent<Text>().text = listOrders[i].exp + "";
            int check = 0;
            // Counts the ingredients whose stock covers the amount. For example, two ingredients
            // with only one covered gives check 1, so the order is not ready.
            for (int j = 0; j < listOrders[i].nguyenLieus.Count; j++)
            {
                int slKho = PlayerPrefsController.getVpKho(listOrders[i].nguyenLieus[j].idsanpham);
                if (slKho >= listOrders[i].nguyenLieus[j].soluong)
                {
                    check++;
                }
            }
            // check > 0 keeps an order with no ingredients from being ready.
            if (check == listOrders[i].nguyenLieus.Count && check > 0)
            {
                readyOrders.Add(i);
            }
        }
        for (int i = 0; i < spOrderShow.Length; i++)
        {
            spOrderShow[i].SetActive(false);
            spOrderShow[i].transform.GetChild(0).gameObject.SetActive(false);
            arBtnOrder[i].SetActive(false);
            arBtnOrder[i].transform.GetChild(2).gameObject.SetActive(false);
        }
        // One slot unlocks per level, up to the number of buttons: level 3 shows slots 0 to 2, and
        // any higher level than the button count shows all of them.
        if(PlayerPrefsController.getLevel() <= arBtnOrder.Length)
        {
            for (int i = 0; i < PlayerPrefsController.getLevel(); i++)
            {
                arBtnOrder[i].SetActive(true);
                spOrderShow[i].SetActive(true);
            }
        }    
        else
        {
            for (int i = 0; i < spOrderShow.Length; i++)
            {
                arBtnOrder[i].SetActive(true);
                spOrderShow[i].SetActive(true);
            }
        }    
        // btnSendClick reads this marker's activeInHierarchy as its readiness test, so this
        // refresh must run after any stock change.
        for (int i = 0; i < readyOrders.Count; i++)
        {
            spOrderShow[readyOrders[i]].transform.GetChild(0).gameObject.SetActive(true);
            arBtnOrder[readyOrders[i]].transform.GetChild(2).gameObject.SetActive(true);
        }
    }

    public void btnOrderClick(int id)
    {
        if (PlayerPrefsController.getHuongdan())
        {
            checkClickOrder = true;
            GameController.instance.destroyObjInstance();
            GameController.instance.instanceHand(1, dialogOrder.transform.GetChild(0).GetChild(7).position);
        }
        arBtnOrder[idBtnClick].GetComponent<Animator>().SetBool("click", false);
        idBtnClick = id;
        arBtnOrder[id].GetComponent<Animator>().SetBool("click", true);
        for (int i = 0; i < itemOrders.Length; i++)
            itemOrders[i].SetActive(false);
        // Each ingredient's icon comes from dataNongSan indexed by product id, and
        // Util.getColorText colors the stock count against the required amount.
        for (int i = 0; i < listOrders[id].nguyenLieus.Count; i++)
        {
            itemOrders[i].SetActive(true);
            itemOrders[i].transform.GetChild(0).GetComponent<Image>().sprite = GameController.instance.dataNongSan.data[listOrders[id].nguyenLieus[i].idsanpham].icon;
            itemOrders[i].transform.GetChild(1).GetComponent<Text>().color = Util.getColorText(PlayerPrefsController.getVpKho(listOrders[id].nguyenLieus[i].idsanpham), listOrders[id].nguyenLieus[i].soluong);
            itemOrders[i].transform.GetChild(1).GetComponent<Text>().text = PlayerPrefsController.getVpKho(listOrders[id].nguyenLieus[i].idsanpham) + "";
            itemOrders[i].transform.GetChild(2).GetComponent<Text>().text = "/" + listOrders[id].nguyenLieus[i].soluong;
        }
        // Reward labels are copied from the button texts written by checkOrder, so they show the
        // values of the last refresh.
        txtGold.text = arBtnOrder[id].transform.GetChild(0).GetChild(0).GetComponent<Text>().text;
        txtExp.text = arBtnOrder[id].transform.GetChild(1).GetChild(0).GetComponent<Text>().text;
    }

    public void btnSendClick()
    {
        // activeInHierarchy also needs the button itself to be shown, so an order in a locked slot
        // can't be sent.
        if(arBtnOrder[idBtnClick].transform.GetChild(2).gameObject.activeInHierarchy)
        {
            if (PlayerPrefsController.getHuongdan())
            {
                if(checkClickOrder)
                {
                    GameController.instance.closeDialog(dialogOrder, false);
                    GameController.instance.destroyObjInstance();
                    Noichuyen.instance.talk10();
                }
            }
            if (!checkSendOrder)
            {
                // A pending reward is collected first. delayInstanceVP reads the old gold and exp
                // synchronously inside StartCoroutine, before setSendOrder below overwrites them.
                if (checkNhanOrder)
                {
                    nhantienhang();
                }
                for (int i = 0; i < listOrders[idBtnClick].nguyenLieus.Count; i++)
                {
                    // Each ingredient is taken from stock, and the same amount is passed to
                    // addNvBanhang.
                    PlayerPrefsController.removeVpKho(listOrders[idBtnClick].nguyenLieus[i].idsanpham, listOrders[idBtnClick].nguyenLieus[i].soluong);

                    PlayerPrefsController.addNvBanhang(listOrders[idBtnClick].nguyenLieus[i].idsanpham, listOrders[idBtnClick].nguyenLieus[i].soluong);
                }
                PlayerPrefsController.setSendOrder(listOrders[idBtnClick].gold, listOrders[idBtnClick].exp);
                // The sent slot gets a new order, then the board is rechecked against the reduced
                // stock.
                PlayerPrefsController.newOrder(idBtnClick);
                animKhicau.SetTrigger("chathang");
                checkOrder();
                StartCoroutine(delayCheckSendOrder());
               
                checkNhanOrder = true;
                GameController.instance.closeDialog(dialogOrder, false);
            }
            else
            {
                GameController.instance.showObjText(Util.centerCamera(), (Util.checkLanguage() ? "Vui lòng chờ khinh khí cầu quay trở lại" : "Please wait for the hot-air balloon to return"), true);
            }
        }
        else
        {
            GameController.instance.showObjText(Util.centerCamera(), (Util.checkLanguage() ? "Không đủ hàng hóa" : "Not enough goods"), true);
        }    
    }

    public void btnDeleteOrder()
    {
        if (!PlayerPrefsController.getHuongdan())
        {
            // Replaces the selected order, then reselects the slot so the detail panel shows the
            // new one.
            PlayerPrefsController.newOrder(idBtnClick);
            checkOrder();
            btnOrderClick(idBtnClick);
        }
        else
            GameController.instance.showObjText(Util.centerCamera(), (Util.checkLanguage() ? "Hãy làm theo hướng dẫn" : "Follow the instructions"), true);
    }

    public void btnCloserOrderClick(GameObject dialog)
    {
        if (!PlayerPrefsController.getHuongdan())
        {
            GameController.instance.closeDialog(dialog, false);
        }
        else
            GameController.instance.showObjText(Util.centerCamera(), (Util.checkLanguage() ? "Hãy làm theo hướng dẫn" : "Follow the instructions"), true);

    }    

    IEnumerator delayTalk11()
    {
        yield return new WaitForSeconds(2f);
        Noichuyen.instance.talk11();
    }

    IEnumerator delayCheckSendOrder()
    {
        checkSendOrder = true;
        yield return new WaitForSeconds(22f);
        checkSendOrder = false;
        if (PlayerPrefsController.getHuongdan())
        {
            // In the tutorial the hand then points at this object's child 0 to prompt the next
            // tap.
            GameController.instance.instanceHand(1, transform.GetChild(0).position);
        }
            
    }    

    void nhantienhang()
    {
        GameController.instance.destroyObjInstance();
        GameController.instance.playEff(2, khicau.transform.position);
        StartCoroutine(delayInstanceVP());
        animKhicau.SetTrigger("nhantien");
        // Clears the waiting flag both in memory and in saved data, so a restart does not offer
        // the same reward again.
        checkNhanOrder = false;
        PlayerPrefsController.setCheckSendOrder(0);
        PlayerPrefsController.addDailyTask(Util.guidonhang, 1);
    }   
    

    IEnumerator delayCheck()
    {
        runcheck = true;
        yield return new WaitForSeconds(5f);
        checkOrder();
        runcheck = false;
    }

    public void delaycheckOrder()
    {
        // Calls made while a check is pending are dropped: calls at 0 s and 3 s give a single
        // checkOrder at 5 s.
        if (!runcheck)
            StartCoroutine(delayCheck());
    }

    public void newOrderNhiemvu(int idvp, int sl)
    {
        PlayerPrefsController.newOrderNhiemvu(0, idvp, sl);
        checkOrder();
    }

    IEnumerator delayInstanceVP()
    {
        // Gold and exp are read when the balloon is collected, before a next send can overwrite them.
        int gold = PlayerPrefsController.getGoldOrder(), exp = PlayerPrefsController.getExpOrder();
        // The gold pop-up appears after 1 second and the exp pop-up after 2; both amounts are
        // credited only at 2.5 seconds.
        yield return new WaitForSeconds(1f);
        GameController.instance.instanceObjNhan(khicau.position, GameController.instance.iconGold, gold, (Util.checkLanguage() ? "vàng" : "gold"));
        yield return new WaitForSeconds(1f);
        GameController.instance.instanceObjNhan(khicau.position, GameController.instance.iconExp, exp, (Util.checkLanguage() ? "kinh nghiệm" : "exp"));
        yield return new WaitForSeconds(.5f);
        PlayerPrefsController.addGold(gold);
        PlayerPrefsController.addExp(exp);

    }

    void _camView(Vector2 pos)
    {
        // Tweens the camera over 0.5 seconds to a point 1.2 units above pos, keeping its current
        // z.
        Camera.main.transform.DOMove(new Vector3(pos.x, pos.y + 1.2f, Camera.main.transform.position.z), .5f);
    }    

    public void huongdanbanhang()
    {
        // Tutorial selling step: stores an order, opens the dialog with a refreshed board and
        // points the hand at a control inside it.
        PlayerPrefsController.newOrderNhiemvu(0,0,1);
        dialogOrder.SetActive(true);
        checkOrder();
        Util.showPanel = true;
        GameController.instance.instanceHand(1, dialogOrder.transform.GetChild(0).GetChild(5).GetChild(0).position);
    }    

    public void huongdannhanhang()
    {
        _camView(transform.GetChild(0).position);
    }    
}
