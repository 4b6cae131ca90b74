/*
 * Runs the scripted tutorial dialogue through the shared step counter Util.vitri and a local
 * sub-step, show. Each talk method sets the step, puts an NPC from objNpc into its talk animation,
 * and spawns a speech effect above it. It then fills the NPC bubble in Vietnamese or English,
 * chosen by Util.checkLanguage(). btnNpcTalkClick swaps in the player's reply for the current
 * step. btnPlayerTalkClick then advances the step or opens the next guided action. checkThuhoach
 * and checkSanxuat are polled from elsewhere to see whether the player finished the current
 * action, and they call the next talk method.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class Noichuyen : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so other scripts that read it before this Start runs get null.
    /// </summary>
    public static Noichuyen instance;
    [SerializeField] GameObject playerTalk, npcTalk;
    [SerializeField] Text txtPlayerTalk, txtNpcTalk;
    /// <summary>
    /// Guide panels shown for harvesting and for planting during step 3.
    /// </summary>
    [SerializeField] GameObject hdThuhoach, hdTrongcay;
    /// <summary>
    /// avatarNhanvat is indexed by the chosen character. objNpc holds the speakers, with indexes 0
    /// to 4 used by the talk methods.
    /// </summary>
    [SerializeField] GameObject[] avatarNhanvat, objNpc;
    [SerializeField] GameObject player, effNoichuyen, dialogDailyGif;
    /// <summary>
    /// Cached on first use by btnContinue.
    /// </summary>
    GameObject odat1;
    /// <summary>
    /// Sub-step within the current Util.vitri; values 1, 2 and 3 are used, and several steps branch
    /// on it.
    /// </summary>
    int show = 0;
    /// <summary>
    /// Read once in Start; later name changes do not reach the dialogue text.
    /// </summary>
    string nameNv = "";
    /// <summary>
    /// The speech effect currently on screen; instanceEffNoichuyen keeps at most one alive.
    /// </summary>
    GameObject effInstance;
    /// <summary>
    /// Assigned only by huongdansanxuat at step 9 and relied on at steps 10 and 11.
    /// </summary>
    NhamayControll nhamayControll;
    private void Start()
    {
        instance = this;
        this.nameNv = PlayerPrefsController.getNamePlayer();
    }

    /// <summary>
    /// Step 1 opening: objNpc[0] greets the player, with show 1 meaning the player has not replied
    /// yet.
    /// </summary>
    public void talk1()
    {
        Util.vitri = 1;
        show = 1;
        objNpc[0].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "talk";
        instanceEffNoichuyen(objNpc[0].transform.position);
        npcTalk.SetActive(true);
        txtNpcTalk.text = Util.checkLanguage()? "Xin chào " + nameNv + ", Tôi là Alice, Chào mừng bạn đến với thị trấn mơ ước": "Hello "+nameNv+", I'm Alice, Welcome to the dream town";
        // NPC index k maps to bubble child k+1, because child 0 of npcTalk is never toggled.
        setActiveNpc(1);
    }
    /// <summary>
    /// Reached from btnPlayerTalkClick at step 1 show 1. It keeps step 1 and moves show to 2 so the
    /// next reply is the thank-you.
    /// </summary>
    public void talk1_1()
    {
        Debug.Log("Talk1");
        show = 2;
        objNpc[0].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "talk";
        instanceEffNoichuyen(objNpc[0].transform.position);
        npcTalk.SetActive(true);
        txtNpcTalk.text = Util.checkLanguage() ? "Tất nhiên rồi. Bây giờ bạn hãy đến gặp David, bạn ấy sẽ hưỡng dẫn bạn làm thế nào để thu hoạch": "Of course, now you go to David, he will guide you how to harvest";
        setActiveNpc(1);
    }
    /// <summary>
    /// Step 3, show 1: objNpc[1] starts the harvesting part. checkThuhoach then watches the plots.
    /// </summary>
    public void talk2()
    {
        txtNpcTalk.text = Util.checkLanguage()? "Xin chào "+nameNv+", tôi là David, bạn hãy nhấn lúa mì và sử dụng công cụ để thu hoạch cây trồng": "Hi "+nameNv+", I'm David, hit wheat and use tools to harvest crops";
        objNpc[1].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "talk";
        instanceEffNoichuyen(objNpc[1].transform.position);
        npcTalk.SetActive(true);
        Debug.Log("Talk2");
        Util.vitri = 3;
        show = 1;
        setActiveNpc(2);
    }
    /// <summary>
    /// Step 3, show 2: the planting part, opened by checkThuhoach once every plot is empty.
    /// </summary>
    public void talk2_1()
    {
        txtNpcTalk.text = Util.checkLanguage() ? "Hãy kéo công cụ vào ô đất để trồng cây" : "Pull the tool into the soil to grow the tree";
        objNpc[1].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "talk";
        instanceEffNoichuyen(objNpc[1].transform.position);
        npcTalk.SetActive(true);
        Debug.Log("Talk2_1");
        show = 2;
        setActiveNpc(2);
    }
    /// <summary>
    /// Does not set Util.vitri itself; checkThuhoach sets it to 4 just before calling, so the
    /// following player click moves 4 to 5.
    /// </summary>
    public void talk3()
    {
        Debug.Log("Talk3");
        txtNpcTalk.text = Util.checkLanguage() ? "Tốt lắm, lúa mì đã được trồng, đợi đến khi trưởng thành hãy quay lại thu hoạch. Bây giờ hãy sang bên bác John, bác ấy sẽ hướng dẫn bạn tiếp": "Good, wheat has been grown, wait until maturity to return to harvest. Now go to Uncle John, he will guide you";
        objNpc[1].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "talk";
        instanceEffNoichuyen(objNpc[1].transform.position);
        npcTalk.SetActive(true);
        setActiveNpc(2);
        // Tutorial level-up 2; step 16 in btnNpcTalkClick applies level 3.
        GameController.instance.setLevelUp(2);
    }
    public void talk4()
    {
        Debug.Log("Talk4");
        txtNpcTalk.text = Util.checkLanguage() ? "Xin chào "+nameNv+", tôi là Jonh, bạn hãy nhấn vào con gà và kéo thức ăn để cho ăn": "Hi "+nameNv+", I'm Jonh, click on the chicken and pull the food grain to feed";
        objNpc[2].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "talk";
        instanceEffNoichuyen(objNpc[2].transform.position);
        npcTalk.SetActive(true);
        setActiveNpc(3);
        // Step 6: the chicken-feeding part, checked by checkThuhoach through Util.checkChoGaan.
        Util.vitri = 6;
    }
    public void talk5()
    {
        Debug.Log("Talk5");
        txtNpcTalk.text = Util.checkLanguage() ? "Tốt lắm, bây giờ hãy sang bên Anita, cô ấy sẽ hướng dẫn sản xuất": "Well, now go to Anita, she will guide the production";
        objNpc[2].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "talk";
        instanceEffNoichuyen(objNpc[2].transform.position);
        // Step 7; the player's next click moves it to 8.
        Util.vitri = 7;
        npcTalk.SetActive(true);
        setActiveNpc(3);
    }
    public void talk6()
    {
        Debug.Log("Talk6");
        // Step 9: the player's reply click opens the windmill's production canvas through
        // huongdansanxuat.
        Util.vitri = 9;
        txtNpcTalk.text = Util.checkLanguage() ? "Xin chào " + nameNv + ", hãy nhấn vào nhà máy để kéo sản phẩm và sản xuất": "Hi " + nameNv + ", please press the factory to pull products and produce";
        objNpc[3].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "talk";
        instanceEffNoichuyen(objNpc[3].transform.position);
        npcTalk.SetActive(true);
        setActiveNpc(4);
    }
    public void talk7()
    {
        Debug.Log("Talk7");
        // Step 11: the player's reply click calls hdThuhoach on the NhamayControll cached at step
        // 9.
        Util.vitri = 11;
        txtNpcTalk.text = Util.checkLanguage() ? "Bây giờ hãy nhấn vào nhà máy để thu hoạch": "Now click on the factory to harvest";
        objNpc[3].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "talk";
        instanceEffNoichuyen(objNpc[3].transform.position);
        npcTalk.SetActive(true);
        setActiveNpc(4);
    }
    public void talk8()
    {
        Debug.Log("Talk8");
        // Step 12; the player's next click moves it to 13.
        Util.vitri = 12;
        txtNpcTalk.text = Util.checkLanguage() ? "Bây giờ hãy đến nhà quản lý đơn hàng để tập buôn bán nhé": "Now go to the order manager to practice trading";
        objNpc[3].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "talk";
        instanceEffNoichuyen(objNpc[3].transform.position);
        npcTalk.SetActive(true);
        setActiveNpc(4);
    }
    public void talk9()
    {
        Debug.Log("Talk9");
        txtNpcTalk.text = Util.checkLanguage() ? "Trên bảng đặt hàng là các nhu cầu đặt hàng của người mua, hãy chọn đơn hàng và nhấn vào nút 'Gửi' để kiếm kinh nghiệm và tiền": "On the order table are the order needs of the buyer, select the order and click the 'SEND' button to gain experience and money.";
        objNpc[4].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "talk";
        instanceEffNoichuyen(objNpc[4].transform.position);
        npcTalk.SetActive(true);
        setActiveNpc(5);
        // Step 14: the player's reply click starts OrderControll's selling guide.
        Util.vitri = 14;
    }
    public void talk10()
    {
        Debug.Log("Talk10");
        // Step 15 with show 1: after the reply, btnPlayerTalkClick calls talk10_1 instead of
        // handing control on.
        Util.vitri = 15;
        show = 1;
        txtNpcTalk.text = Util.checkLanguage() ? "Đơn hàng đã được gửi đi, hãy chờ khinh khí cầu quay lại và nhận tiền bán hàng": "The order has been sent, wait for the balloon to come back and receive the sale";
        objNpc[4].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "talk";
        instanceEffNoichuyen(objNpc[4].transform.position);
        npcTalk.SetActive(true);
        setActiveNpc(5);
    }
    public void talk10_1()
    {
        Debug.Log("Talk10");
        // Same step, with show 2, so the player click that follows starts OrderControll's
        // order-collecting guide.
        Util.vitri = 15;
        show = 2;
        txtNpcTalk.text = Util.checkLanguage() ? "Đơn hàng sẽ mất một chú thời gian để đi và quay lại, bạn hãy đợi nhé": "Orders will take a while to go and come back, please wait";
        objNpc[4].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "talk";
        instanceEffNoichuyen(objNpc[4].transform.position);
        npcTalk.SetActive(true);
        setActiveNpc(5);
    }
    public void talk11()
    {
        Debug.Log("Talk11");
        Util.vitri = 16;
        txtNpcTalk.text = Util.checkLanguage() ? "Tốt lắm, bạn đã hoàn thành hướng dẫn ban đầu, hãy tiếp tục xây dựng và làm nhiệm vụ để kiếm thêm thật nhiều tiền và kinh nghiệm": "Very well, you have completed the initial instructions, continue to build and perform tasks to earn more money and experience.";
        objNpc[1].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "talk";
        // Moves the camera to the speaking NPC first, since this closing talk can start anywhere
        // on the map.
        GameController.instance.camView(objNpc[1].transform.position);
        instanceEffNoichuyen(objNpc[1].transform.position);
        npcTalk.SetActive(true);
        setActiveNpc(2);
    }
    public void talk12()
    {
        // Writes the tutorial flag to player prefs before anything else in this closing line.
        PlayerPrefsController.setHuongdan(1);
        // The tutorial's sale used order slot 0, so quest 0's order (seeded at first launch) goes back.
        OrderControll.instance.newOrderNhiemvu(15, 1);
        // Only the player bubble is shown here; no NPC line follows.
        GameController.instance.tatUIMain(false);
        playerTalk.SetActive(true);
        player.GetComponent<GotoMouse>().setAnimPlayer("talk");
        txtPlayerTalk.text = Util.checkLanguage() ? "Vâng, Cám ơn bạn" : "Ok, thank you";
    }
    /// <summary>
    /// Hides every speaker portrait in the NPC bubble and shows the one at pos. pos must be below
    /// the child count.
    /// </summary>
    void setActiveNpc(int pos)
    {
        // Starts at 1, so child 0 stays as it is while the portraits switch.
        for (int i = 1; i < npcTalk.transform.childCount; i++)
        {
            npcTalk.transform.GetChild(i).gameObject.SetActive(false);
        }
        npcTalk.transform.GetChild(pos).gameObject.SetActive(true);
    }
    /// <summary>
    /// Closes the NPC bubble and shows the player's reply for the current step, except in the
    /// planting case below.
    /// </summary>
    public void btnNpcTalkClick()
    {
        npcTalk.SetActive(false);
       
        // At step 3 show 2, the planting guide opens instead of a player reply.
        if (Util.vitri == 3 && show == 2)
        {
            huongdantrongcay();
        }
        else
        {
            playerTalk.SetActive(true);
            loadAvatarNhanvat();
            player.GetComponent<GotoMouse>().setAnimPlayer("talk");
            instanceEffNoichuyen(player.transform.position);
            // Steps without a case, such as 2, 4 and 10, show the player bubble without setting
            // new text.
            switch (Util.vitri)
            {
                case 1:
                    // At step 1, show 2 means the NPC has finished helping. The reply thanks
                    // Alice, and show becomes 3 so the next player click closes step 1.
                    if (Util.vitri == 1 && show == 2)
                    {
                        txtPlayerTalk.text = Util.checkLanguage() ? "Vâng, cám ơn Alice!" : "Yes, thank you, Alice";
                        show = 3;
                    }
                    else
                    {
                        txtPlayerTalk.text = Util.checkLanguage() ? "Vâng, chào Alice! Bạn có thể giúp tôi làm quen với những thứ ở đây không?" : "Yes, hello Alice! Can you help me get used to the things here?";
                    }
                    break;
                // Only show 1 gets here, since step 3 with show 2 went to the planting guide
                // above.
                case 3:                 
                    playerTalk.SetActive(true);
                    player.GetComponent<GotoMouse>().setAnimPlayer("talk");
                    txtPlayerTalk.text = Util.checkLanguage() ? "Cám ơn David" : "Ok, thank you, David";
                    break;
                case 6:
                    playerTalk.SetActive(true);
                    player.GetComponent<GotoMouse>().setAnimPlayer("talk");
                    txtPlayerTalk.text = Util.checkLanguage() ? "Thật dễ dàng, cám ơn bác Jonh" : "So easy, thank you, Jonh";
                    break;
                case 7:
                    playerTalk.SetActive(true);
                    player.GetComponent<GotoMouse>().setAnimPlayer("talk");
                    txtPlayerTalk.text = Util.checkLanguage() ? "Vâng, cám ơn bác Jonh" : "Yes, thank you, Jonh";
                    break;
                case 9:                 
                    playerTalk.SetActive(true);
                    player.GetComponent<GotoMouse>().setAnimPlayer("talk");
                    txtPlayerTalk.text = Util.checkLanguage() ? "Ồ.. cối xay gió thật là lớn. Cám ơn Anita" : "Oh.. what a big windmill, thank you, Anita";
                    break;
                case 11:                    
                    playerTalk.SetActive(true);
                    player.GetComponent<GotoMouse>().setAnimPlayer("talk");
                    txtPlayerTalk.text = Util.checkLanguage() ? "Vâng, thao tác thật đơn giản" : "Wow, So easy";
                    break;
                case 12:                    
                    playerTalk.SetActive(true);
                    player.GetComponent<GotoMouse>().setAnimPlayer("talk");
                    txtPlayerTalk.text = Util.checkLanguage() ? "Vâng, cám ơn Anita" : "Yes, thank you, Anita";
                    break;
                case 14:                    
                    playerTalk.SetActive(true);
                    player.GetComponent<GotoMouse>().setAnimPlayer("talk");
                    txtPlayerTalk.text = Util.checkLanguage() ? "Cám ơn bạn Dylan" : "Yes, thank you, Dylan";
                    break;
                // Two replies for the two talk10 lines: show 1 follows talk10 and show 2 follows
                // talk10_1.
                case 15:
                    if (show == 1)
                    {                       
                        playerTalk.SetActive(true);
                        player.GetComponent<GotoMouse>().setAnimPlayer("talk");
                        txtPlayerTalk.text = Util.checkLanguage() ? "Ồ nó đã bay đi" : "Oh.. It flew away";
                    }
                    else if (show == 2)
                    {                       
                        playerTalk.SetActive(true);
                        player.GetComponent<GotoMouse>().setAnimPlayer("talk");
                        txtPlayerTalk.text = Util.checkLanguage() ? "Vâng, có vẻ khá lâu" : "Yes, it looks quite long time";
                    }
                    break;
                // Final step: applies level 3 and starts NPC movement through GameManager.
                case 16:
                    GameController.instance.setLevelUp(3);
                    GameManager.instance.npcMoving();
                    break;
            }
        }
    }
    /// <summary>
    /// Closes the player bubble and its effect, resets the player animation, then acts on the step.
    /// The checks are separate ifs, not else-ifs, so a block that changes Util.vitri or show can
    /// trigger a later block in the same call. The present values are chosen so none do: step 1
    /// show 1 calls talk1_1, which sets show 2, so the show 3 test after it fails.
    /// </summary>
    public void btnPlayerTalkClick()
    {
        playerTalk.SetActive(false);
        destroyEffNoichuyen();
        player.GetComponent<GotoMouse>().setAnimPlayer("stand");
        if (Util.vitri == 1 && show == 1)
        {
            objNpc[0].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "stand";
            talk1_1();
        }
        // The end of the step 1 exchange; step 2 has no handler here and waits for other code.
        if (Util.vitri == 1 && show == 3)
        {
            objNpc[0].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "stand";
            Util.vitri = 2;
        }
        // Opens the harvest guide panel; step 3 stays until checkThuhoach moves it on.
        if (Util.vitri == 3)
        {
            objNpc[1].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "stand";
            hdThuhoach.SetActive(true);
        }
        // Reached after talk3, when checkThuhoach has already set step 4.
        if(Util.vitri == 4)
        {
            objNpc[1].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "stand";
            Util.vitri = 5;
        }
        if (Util.vitri == 6)
        {
            objNpc[2].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "stand";
            // Points the guide at the first object tagged conga; at least one must exist, or the
            // [0] index throws.
            GameController.instance.showCVConvat(1, GameObject.FindGameObjectsWithTag("conga")[0].transform.GetChild(0).gameObject, EnumGame.CONVAT.GA);
        }
        if(Util.vitri == 7)
        {
            objNpc[2].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "stand";
            Util.vitri = 8;
        }
        if(Util.vitri == 9)
        {
            objNpc[3].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "stand";
            huongdansanxuat();
        }
        // Relies on step 9 having run huongdansanxuat, which caches nhamayControll.
        if(Util.vitri == 11)
        {
            objNpc[3].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "stand";
            nhamayControll.hdThuhoach();
        }
        if(Util.vitri == 12)
        {
            objNpc[3].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "stand";
            Util.vitri = 13;
        }
        if (Util.vitri == 14)
        {
            objNpc[4].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "stand";
            OrderControll.instance.huongdanbanhang();
        }
        // show 1 follows talk10 and chains talk10_1; any other value means talk10_1 was already
        // shown.
        if(Util.vitri == 15)
        {
            if(show == 1)
            {
                talk10_1();
            }
            else
            {
                objNpc[4].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "stand";
                OrderControll.instance.huongdannhanhang();
            }
        }
        if(Util.vitri == 16)
        {
            objNpc[1].transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName = "stand";
            dialogDailyGif.SetActive(true);
            // The pointer's target is a fixed child path inside the daily gift dialog's layout;
            // changing that hierarchy breaks this line.
            GameController.instance.instanceHand(1,dialogDailyGif.transform.GetChild(0).GetChild(3).GetChild(0).GetChild(0).transform.position);
            dialogDailyGif.GetComponent<DailyGiftControll>().btnTabClick(1);
        }
    }

    /// <summary>
    /// Closes a guide dialog and points the player at the first wheat plot. The action is harvest
    /// when show is 1 and TUOINUOC otherwise.
    /// </summary>
    public void btnContinue(GameObject dialog)
    {
        if (odat1 == null)
        {
            // Child 1 of child 0 of the first OdatLuami object is the same plot that checkThuhoach
            // scans first.
            odat1 = GameObject.FindGameObjectsWithTag("OdatLuami")[0].transform.GetChild(0).GetChild(1).gameObject;
        }
        GameController.instance.closeDialog(dialog, false);
        if (show == 1)
        {
            GameController.instance.showCVObj(1, odat1, EnumGame.LOAI.THUHOACH);
        }
        else
        {
            GameController.instance.showCVObj(1, odat1, EnumGame.LOAI.TUOINUOC);
        }
    }

    /// <summary>
    /// Polled check for steps 3 and 6 that runs only while getHuongdan() is true. It either moves
    /// the tutorial on or points at the next thing to act on.
    /// </summary>
    public void checkThuhoach()
    {
        if (PlayerPrefsController.getHuongdan())
        {
            if (Util.vitri == 3)
            {
                // Plots are children 1 and up of this object's child 0; child 0 under it is
                // skipped.
                GameObject odat = GameObject.FindGameObjectsWithTag("OdatLuami")[0];
                if(show == 1)
                {
                    // Counts leading plots whose trangthai is the string "null" and stops at the
                    // first one that is not. With four plots all empty, count reaches 4. If plot 2
                    // still has a crop, count is 1 and the guide points at plot 2.
                    int count = 0;
                    for (int i = 1; i < odat.transform.GetChild(0).childCount; i++)
                    {
                        if (odat.transform.GetChild(0).GetChild(i).GetComponent<OdatControll>().trangthai == "null")
                        {
                            count++;
                        }
                        else
                        {
                            GameController.instance.showCVObj(1, odat.transform.GetChild(0).GetChild(i).gameObject, EnumGame.LOAI.THUHOACH);
                            break;
                        }
                    }
                    // Requires exactly 4, so this matches a plot container with five children.
                    if (count == 4 && show == 1)
                    {
                        talk2_1();
                    }
                }
                else
                {
                    // Same scan for the planting half: plots in state "phattrien" count as
                    // planted, and the first one that is not gets the TUOINUOC pointer.
                    int count = 0;
                    for (int i = 1; i < odat.transform.GetChild(0).childCount; i++)
                    {
                        if (odat.transform.GetChild(0).GetChild(i).GetComponent<OdatControll>().trangthai == "phattrien")
                        {
                            count++;
                        }
                        else
                        {
                            GameController.instance.showCVObj(1, odat.transform.GetChild(0).GetChild(i).gameObject, EnumGame.LOAI.TUOINUOC);
                            break;
                        }
                    }

                    if (count == 4 && show == 2)
                    {
                        // Set before talk3 so the click after that line moves the step from 4 to
                        // 5.
                        Util.vitri = 4;
                        talk3();
                    }
                }

            }
            if (Util.vitri == 6)
            {
                // Util.checkChoGaan equal to 1 means the feeding is done; otherwise the pointer
                // goes back to the chicken.
                if (Util.checkChoGaan == 1)
                {
                    talk5();
                }
                else
                {
                    GameController.instance.showCVConvat(1, GameObject.FindGameObjectsWithTag("conga")[0].transform.GetChild(0).gameObject, EnumGame.CONVAT.GA);
                }
            }

          
        }
    }
    /// <summary>
    /// Step 10 check: asks the cached factory controller to run its fast-production guide. The
    /// Unity object test skips it while nhamayControll is unassigned or destroyed.
    /// </summary>
    public void checkSanxuat()
    {
        if (Util.vitri == 10 && nhamayControll)
        {
            nhamayControll.hdSxNhanh();
        }
    }
    /// <summary>
    /// Picks the first object tagged coixaygio and caches its NhamayControll for steps 10 and 11
    /// before opening its production canvas.
    /// </summary>
    void huongdansanxuat()
    {
        GameObject coixaygio = GameObject.FindGameObjectsWithTag("coixaygio")[0];
        nhamayControll = coixaygio.GetComponent<NhamayControll>();
        nhamayControll.showCanvasSanxuat();       
    }
    void huongdantrongcay()
    {
        this.hdTrongcay.SetActive(true);
    }

    /// <summary>
    /// Only slots 0 and 1 are hidden, so getNhanvat() is expected to return one of those; a value
    /// past the array's length throws.
    /// </summary>
    void loadAvatarNhanvat()
    {
        this.avatarNhanvat[0].SetActive(false);
        this.avatarNhanvat[1].SetActive(false);
        this.avatarNhanvat[PlayerPrefsController.getNhanvat()].SetActive(true);
    }

    /// <summary>
    /// Places the effect up and to the left of the speaker: a speaker at (2, 1) gets the effect at
    /// (1.56, 2.55). Passing a Vector3 drops z.
    /// </summary>
    void instanceEffNoichuyen(Vector2 pos)
    {
        pos.x -= 0.44f;
        pos.y += 1.55f;
        // Removes the previous effect so only one speech effect stays on screen.
        if (this.effInstance != null)
        {
            Destroy(this.effInstance);
        }
        this.effInstance = Instantiate(this.effNoichuyen, pos, Quaternion.identity);
    }

    /// <summary>
    /// Leaves the field pointing at the destroyed object; Unity's null check on it becomes true
    /// once the destroy takes effect.
    /// </summary>
    void destroyEffNoichuyen()
    {
        if (this.effInstance != null)
        {
            Destroy(this.effInstance);
        }
    }
}
