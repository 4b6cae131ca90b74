/*
 * Persists the game's save state in Unity PlayerPrefs through static getters and setters, building
 * each key from a prefix joined with ids, enum names or tags. Getters rely on PlayerPrefs defaults
 * for missing keys: 0, an empty string, or the "null" text passed to state lookups. Many writers
 * also push the change onward to GameController.instance, OrderControll.instance,
 * NhiemvuControll.instance or DailyTaskControll, so those must exist before such calls. Orders
 * live in six slots, which newListOrder or newOrder write and getListOrder reads back, pricing
 * them from dataNongSan.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerPrefsController
{
	
	// firt
	public static void setFirstApp(int vl)
	{
		PlayerPrefs.SetInt("firtapp", vl);
	}

	/// <summary>
	/// Returns true until setFirstApp stores a positive value, so a fresh install reports true.
	/// </summary>
	public static bool getFirstApp()
	{
		if (PlayerPrefs.GetInt("firtapp") > 0)
		{
			return false;
		}

		return true;
	}	
	
	
	public static void setTrongluaFirstApp(int vl)
	{
		PlayerPrefs.SetInt("trongluafirt", vl);
	}

	/// <summary>
	/// Same rule as getFirstApp for the "trongluafirt" key: true until setTrongluaFirstApp stores a
	/// positive value.
	/// </summary>
	public static bool getFirstTronglua()
	{
		if (PlayerPrefs.GetInt("trongluafirt") > 0)
		{
			return false;
		}

		return true;
	}
	
	
	/// <summary>
	/// sound&&music
	/// </summary>
	public static void setSound(int value)
	{
		PlayerPrefs.SetInt("sound",value);
	}
	public static void setMusic(int value)
	{
		PlayerPrefs.SetInt("music",value);
	}
	/// <summary>
	/// A stored 1 means sound off. Any other value, including the 0 of an unset key, reads as on,
	/// so sound starts enabled.
	/// </summary>
	public static bool getOnSound()
	{
		if (PlayerPrefs.GetInt("sound") == 1)
		{
			return false;
		}
		else
		{
			return true;
		}
	}
	/// <summary>
	/// Same inverted flag for music: only a stored 1 turns it off.
	/// </summary>
	public static bool getOnMusic()
	{
		if (PlayerPrefs.GetInt("music") == 1)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// GOLD
	/// </summary>
	public static void addGold(int g)
	{
		// The new total is the old one plus g, with no upper clamp. After writing, the main UI is
		// redrawn and GameController.checkChamdoDaily runs, which exceptGold does not do.
		PlayerPrefs.SetInt("gold",getGold()+g);
		GameController.instance.loadUIMain();
		GameController.instance.checkChamdoDaily();
	}

	public static void exceptGold(int g)
	{
		// Spending more than is held sets gold to 0 instead of going negative: with 30 gold,
		// exceptGold(50) stores 0.
		if (getGold() - g >= 0)
		{
			PlayerPrefs.SetInt("gold",getGold()-g);
		}
		else
		{
			PlayerPrefs.SetInt("gold",0);
		}
		GameController.instance.loadUIMain();
	}

	public static int getGold()
	{
		return PlayerPrefs.GetInt("gold");
	}
	
	/// <summary>
	/// GEM
	/// </summary>
	public static void addGem(int g)
	{
		PlayerPrefs.SetInt("gem",getGem()+g);
		GameController.instance.loadUIMain();
	}
	
	public static void exceptGem(int g)
	{
		// Same clamp at zero as exceptGold, applied to gems.
		if (getGem() - g >= 0)
		{
			PlayerPrefs.SetInt("gem",getGem()-g);
		}
		else
		{
			PlayerPrefs.SetInt("gem",0);
		}
		GameController.instance.loadUIMain();
	}

	public static int getGem()
	{
		return PlayerPrefs.GetInt("gem");
	}

	/// <summary>
	/// EXP
	/// </summary>
	public static void setExp(int e)
	{
		PlayerPrefs.SetInt("exp",e);
	}
	public static int getExp()
	{
		return PlayerPrefs.GetInt("exp");
	}

	/// <summary>
	/// targetExp is indexed by the current level, so it needs an entry for every level the player
	/// can be on. On reaching the target the surplus is kept: with exp 80, e 50 and a target of
	/// 100, exp becomes 30 and the level rises by one. Only one level is gained per call, even when
	/// the surplus exceeds the next target. setExp and levelUp run before GameController.levelUp,
	/// so that call sees the new level.
	/// </summary>
	public static void addExp(int e)
	{
		if (getExp()+e >= GameController.instance.targetExp[getLevel()])
		{
			int ex = getExp() + e - GameController.instance.targetExp[getLevel()];
			setExp(ex);
			levelUp();
			GameController.instance.levelUp();
		}
		else
		{
			PlayerPrefs.SetInt("exp",getExp()+e);
		}
		GameController.instance.loadUIMain();
	}

	/// <summary>
	/// LEVEL
	/// </summary>
	public static void setLevel(int lv)
	{
		PlayerPrefs.SetInt("level",lv);
	}
	
	public static void levelUp()
	{
		// The level never rises above Util.maxLevel; at or past it, the stored level is set to
		// exactly that value.
		if (getLevel() >= Util.maxLevel)
		{
			setLevel(Util.maxLevel);
		}
		else
		{
			PlayerPrefs.SetInt("level",getLevel()+1);
		}
	}
	public static int getLevel()
	{
		return PlayerPrefs.GetInt("level");
	}

	/// <summary>
	/// KHO
	/// </summary>
	public static void addKho(int idvp,int sl)
	{
		// Besides raising the stock count, each addition feeds the harvest mission counter,
		// schedules an order check and updates the daily counters below.
		PlayerPrefs.SetInt("vpkho"+idvp,getVpKho(idvp)+sl);
		addNvThuhoach(idvp,sl);
		OrderControll.instance.delaycheckOrder();
		
		GameController.instance.checkChamdoDaily();
		// Ids up to 14 count toward the Util.thnongsan daily task, ids 15 to 48 toward
		// Util.thsanpham, and larger ids toward neither.
		if (idvp <=14)
		{
			addDailyTask(Util.thnongsan,sl);
		}

		if (idvp > 14 && idvp<=48)
		{
			addDailyTask(Util.thsanpham,sl);
		}
	}

	public static void removeVpKho(int idvp, int sl)
	{
		// Stock is clamped at zero like gold. Orders are rechecked at once through checkOrder, not
		// through delaycheckOrder as in addKho.
		if (getVpKho(idvp) - sl >= 0)
		{
			PlayerPrefs.SetInt("vpkho"+idvp,getVpKho(idvp)-sl);
		}
		else
		{
			PlayerPrefs.SetInt("vpkho"+idvp,0);
		}
		OrderControll.instance.checkOrder();

	}

	public static int getVpKho(int idvp)
	{
		return PlayerPrefs.GetInt("vpkho"+idvp);
	}

	public static void addLevelKho(string namekho)
	{
		// Each call raises the stored level by one from its starting value of 0.
		PlayerPrefs.SetInt("lvkho"+namekho,getLevelKho(namekho) +1);
	}

	public static int getLevelKho(string namekho)
	{
		return PlayerPrefs.GetInt("lvkho"+namekho);
	}

	public static void setKho(string namekho,int sl)
	{
		Debug.Log("setKho "+namekho+sl);
		PlayerPrefs.SetInt("kho"+namekho,sl);
	}

	public static int getKho(string namekho)
	{
		return PlayerPrefs.GetInt("kho"+namekho);
	}

	
	///
	/// cay lâu năm
	///
	public static void setTimeStartCayln(int idcongtrinh, EnumGame.LOAICAYLAUNAM loaiCay, int idcay, int vl)
	{
		// The enum value is concatenated by its name, so keys differ by tree type as well as by
		// building id and tree id.
		PlayerPrefs.SetInt("timecayln"+idcongtrinh+loaiCay+idcay,vl);
	}

	public static int getTimeStartCayln(int idcongtrinh, EnumGame.LOAICAYLAUNAM loaiCay, int idcay)
	{
		return PlayerPrefs.GetInt("timecayln"+idcongtrinh+loaiCay+idcay);
	}

	public static void setTrangthaiCayln(int idcongtrinh, EnumGame.LOAICAYLAUNAM loaiCay, int idcay, string vl)
	{
		PlayerPrefs.SetString("ttcayln" + idcongtrinh + loaiCay + idcay, vl);
	}

	public static string getTrangthaiCayln(int idcongtrinh, EnumGame.LOAICAYLAUNAM loaiCay, int idcay)
	{
		// An unset state reads as the string "null", not a null reference, so callers compare
		// against that text; getTrangthaiCay and getTrangthaiConvat use the same default.
		return PlayerPrefs.GetString("ttcayln" + idcongtrinh + loaiCay + idcay,"null");
	}

	///
	/// cay cay
	///
	public static void setTimeStartCay(int idcongtrinh, EnumGame.LOAICAY loaiCay, int idcay, int vl)
	{
		PlayerPrefs.SetInt("timecay"+idcongtrinh+loaiCay+idcay,vl);
	}

	public static int getTimeStartCay(int idcongtrinh, EnumGame.LOAICAY loaiCay, int idcay)
	{
		return PlayerPrefs.GetInt("timecay"+idcongtrinh+loaiCay+idcay);
	}

	public static void setTrangthaiCay(int idcongtrinh, EnumGame.LOAICAY loaiCay, int idcay, string vl)
	{
		PlayerPrefs.SetString("ttcay" + idcongtrinh + loaiCay + idcay, vl);
	}

	public static string getTrangthaiCay(int idcongtrinh, EnumGame.LOAICAY loaiCay, int idcay)
	{
		return PlayerPrefs.GetString("ttcay" + idcongtrinh + loaiCay + idcay,"null");
	}

	/// 
	/// convat
	///
	public static void setTimeStartConvat(EnumGame.CONVAT loaiCay, int idconvat, int vl)
	{
		PlayerPrefs.SetInt("timeconvat" + loaiCay + idconvat, vl);
	}

	public static int getTimeStartConvat(EnumGame.CONVAT loaiCay, int idconvat)
	{
		return PlayerPrefs.GetInt("timeconvat" + loaiCay + idconvat);
	}



	public static void setTrangthaiConvat(EnumGame.CONVAT loaiCay, int idcay, string vl)
	{
		PlayerPrefs.SetString("ttconvat" + loaiCay + idcay, vl);
	}

	public static string getTrangthaiConvat(EnumGame.CONVAT loaiCay, int idcay)
	{
		return PlayerPrefs.GetString("ttconvat" + loaiCay + idcay, "null");
	}

	/// Điểm danh
	/// 
	///Ngày
	///
	public static void setDayGame(int day,int month,int year)
	{
		// Only the day is stored, under a key built from month and year. Each month-year pair
		// holds one value, and a later call for the same pair overwrites it.
		PlayerPrefs.SetInt("daygame"+month+year,day);
	}

	public static int getDayGame(int month,int year)
	{
		return PlayerPrefs.GetInt("daygame" + month + year);
	}

	public static void setDayDaNhan(int ngay,int value)
	{
		PlayerPrefs.SetInt("ngaydanhan"+ngay,value);
	}

	public static bool checkDayDaNhan(int ngay)
	{
		// A day's claim flag reads as claimed when positive; setDayNextThuongngay clears the flags
		// for days 0 to 7.
		if (PlayerPrefs.GetInt("ngaydanhan" + ngay )> 0)
		{
			return true;
		}
		else
		{
			return false;
		}
	}
	
	public static void setDayNextThuongngay(int idbtn)
	{
		// Past day 7 the cycle restarts: idbtn 8 is stored as 0, and the eight flags "ngaydanhan0"
		// to "ngaydanhan7" are reset to 0.
		if (idbtn > 7)
		{
			idbtn = 0;
			for(int i=0;i<8;i++)
			{
				PlayerPrefs.SetInt("ngaydanhan" + i, 0);
			}
		}
        PlayerPrefs.SetInt("daythuongngay", idbtn);
	}

	public static int getDayNextThuongngay()
	{
        return PlayerPrefs.GetInt("daythuongngay");
	}

    public static void unlockItemMake(string tagnhamay, int id)
    {
        // The unlock count per tag and id stops at 4; further calls leave it at 4.
        if (getUnlockItemMake(tagnhamay, id) + 1 <= 4)
        {
            PlayerPrefs.SetInt("unlockmake" + tagnhamay + id, getUnlockItemMake(tagnhamay, id) + 1);
        }

    }

    public static int getUnlockItemMake(string tagnhamay, int id)
    {
        return PlayerPrefs.GetInt("unlockmake" + tagnhamay + id);
    }

    public static void setBuilding(string tagnhamay)
    {
        // The build count rises by one per call. The current mission is rechecked only when
        // getHuongdan returns false.
        PlayerPrefs.SetInt("xay" + tagnhamay, getBuilding(tagnhamay) + 1);
        if (!getHuongdan())
        {
            NhiemvuControll.instance.checkNhiemvu(getNhiemvu());
        }
    }

    public static int getBuilding(string tagnhamay)
    {
        return PlayerPrefs.GetInt("xay" + tagnhamay);
    }

    public static bool checkBuilding(string tagnhamay)
    {
        // Tags that pass Util.checkTagTrangtri are always allowed. Tags that pass Util.checkTagCayln
        // are refused at a count of 4, and all others at 2.
        if (Util.checkTagTrangtri(tagnhamay))
        {
            return true;
        }

       
            if (Util.checkTagCayln(tagnhamay))
            {
                if (getBuilding(tagnhamay) == 4)
                {
                    return false;
                }
            }
            else
            {
                if (getBuilding(tagnhamay) == 2)
                {
                    return false;
                }
            }
       

        return true;
    }

    public static void setVitri(string tagnhamay, int id, float rotate, float x,float y)
    {
        // Position and rotation are stored as three floats. getVitri returns only x and y,
        // getRotate reads the rotation, and values never saved read as 0.
        PlayerPrefs.SetFloat(tagnhamay + id + "x", x);
        PlayerPrefs.SetFloat(tagnhamay + id + "y", y);
        PlayerPrefs.SetFloat(tagnhamay + id + "rotate", rotate);
    }

     public static Vector2 getVitri(string tagnhamay, int id)
    {
        float valx =  PlayerPrefs.GetFloat(tagnhamay + id + "x");
        float valy =  PlayerPrefs.GetFloat(tagnhamay + id + "y");
        return new Vector2(valx, valy);
    }

    public static float getRotate(string tagnhamay, int id)
    {
        return PlayerPrefs.GetFloat(tagnhamay + id + "rotate");
    }

    public static void setTimeStartList(string tagnhamay, int idnhamay, int time)
    {
        PlayerPrefs.SetInt("listphatrien"+tagnhamay+idnhamay, time);
    }

    public static int getTimeStartList(string tagnhamay, int idnhamay)
    {
        return PlayerPrefs.GetInt("listphatrien"+tagnhamay+idnhamay);
    }


    public static void saveList(string namelist, string tagnhamay, int idnhamay, List<int> list)
    {
        // Values are joined with semicolons, so [3, 7, 7] becomes "3;7;7" and an empty list is
        // stored as an empty string.
        string tenDuyNhat = string.Empty;
        if (list.Count > 0)
        {
            tenDuyNhat = list[0] + string.Empty;

            for (int i = 1; i < list.Count; i++)
            {
                tenDuyNhat += ";" + list[i];
            }
        }
		PlayerPrefs.SetString(namelist+tagnhamay+idnhamay,tenDuyNhat);
    }

    public static List<int> getList(string namelist, string tagnhamay, int idnhamay)
    {
        List<int> listvp = new List<int>();
        string listtam = PlayerPrefs.GetString(namelist+tagnhamay+idnhamay);
        // An empty stored string gives an empty list. Otherwise each semicolon-separated part goes
        // through int.Parse, which throws FormatException on any part that is not an integer.
        if (listtam != string.Empty)
        {
            listvp = new List<int>(Array.ConvertAll(listtam.Split(';'), int.Parse));
        }
        return listvp;
    }

    /// ORDER
    static List<int> listIdvpUnlock;
    /// <summary>
    /// Rebuilds the shared static listIdvpUnlock with the indices of dataNongSan.data whose
    /// levelUnlock is at or below the current level, leaving out idBua, idDinh and idGo.
    /// getIdVpOrder picks from this list, so this must run first, and an empty list makes
    /// getIdVpOrder's indexing throw.
    /// </summary>
    static void newListIdvpUnlock()
    {
        listIdvpUnlock = new List<int>();
        for (int i =0; i< GameController.instance.dataNongSan.data.Length; i++)
        {
            if (GameController.instance.dataNongSan.data[i].levelUnlock <= getLevel() && i != GameController.instance.idBua&& i != GameController.instance.idDinh && i != GameController.instance.idGo)
            {
                listIdvpUnlock.Add(i);
            }
        }
    }
    /// <summary>
    /// Fills order slots 0 to 5. Unity's integer Random.Range excludes its upper bound, so an order
    /// gets between 1 and getSlItemOrder() - 1 items. At level 1 the bound is 2, so every order has
    /// exactly one item. Quantities likewise run from 1 to one less than getSoluongVPorder(), and
    /// equal bounds give 1.
    /// </summary>
    public static void newListOrder()
    {
        Debug.Log(" ===========newListOrder=========");
        newListIdvpUnlock();
        for (int i = 0; i < 6; i++)
        {

            int soitem = UnityEngine.Random.Range(1, getSlItemOrder());
            for(int j = 1; j <= soitem; j++)
            {
                int idvp = getIdVpOrder();
                int soluong = UnityEngine.Random.Range(1, getSoluongVPorder());

                // The slot's item count is rewritten on each pass and ends at soitem. Keys left
                // from earlier, longer orders beyond that count are not read back.
                PlayerPrefs.SetInt("order" + i, j);
                PlayerPrefs.SetInt("order_idvp" + i  + j, idvp);
                PlayerPrefs.SetInt("order_soluong" + i + j, soluong);

            }



        }
    }

    public static List<Order> getListOrder()
    {
        Debug.Log("getListOrder==================>>>>");
        List<Order> listOrder = new List<Order>();
        newListIdvpUnlock();
        for (int i = 0; i < 6; i++)
        {
            List<NguyenLieu> list = new List<NguyenLieu>();
            for (int j = 1; j <= PlayerPrefs.GetInt("order" + i); j++)
            {
                NguyenLieu item = new NguyenLieu(PlayerPrefs.GetInt("order_idvp" + i + j), PlayerPrefs.GetInt("order_soluong" + i + j));
                // A random product can repeat within one order; only its first entry and that
                // entry's quantity are kept.
                if (checkLap(item, list) == false)
                {
                    list.Add(item);
                }
            }
            int exp = getExpOrder(list);
            int coin = getCoinOrder(list);
            listOrder.Add(new Order(coin, exp, list));
        }
        return listOrder;
    }

    /// <summary>
    /// Rerolls a single slot with the same rules as newListOrder, leaving the other five slots
    /// untouched.
    /// </summary>
    public static void newOrder(int pos)
    {
        newListIdvpUnlock();
        int soitem = UnityEngine.Random.Range(1, getSlItemOrder());
        for (int j = 1; j <= soitem; j++)
        {
            int idvp = getIdVpOrder();
            int soluong = UnityEngine.Random.Range(1, getSoluongVPorder());

            PlayerPrefs.SetInt("order" + pos, j);
            PlayerPrefs.SetInt("order_idvp" + pos + j, idvp);
            PlayerPrefs.SetInt("order_soluong" + pos + j, soluong);

        }
 
    }

    public static void newOrderNhiemvu(int pos,int idvp, int soluong)
    {
        // Replaces slot pos with one fixed item and quantity, with no random choice.
        PlayerPrefs.SetInt("order" + pos, 1);
        PlayerPrefs.SetInt("order_idvp" + pos + 1, idvp);
        PlayerPrefs.SetInt("order_soluong" + pos + 1,soluong);

    }

    static bool checkLap(NguyenLieu itemOrder, List<NguyenLieu> list)
    {
        int dem = 0;
        for(int i = 0; i < list.Count; i++)
        {
           if (itemOrder.idsanpham == list[i].idsanpham)
            {
                dem++;
            }
        }
        if (dem > 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Sums sale price times quantity, then adds 2 per item. Items priced 5 with quantity 3 and 10
    /// with quantity 1 give 15 + 10 + 2 * 2 = 29.
    /// </summary>
    static int getCoinOrder(List<NguyenLieu> itemOrders)
    {
        int coin = 0;
        for (int i = 0; i < itemOrders.Count; i++)
        {
            coin +=  GameController.instance.dataNongSan.data[itemOrders[i].idsanpham].giaban * itemOrders[i].soluong;
        }
        return coin + itemOrders.Count*2;
    }

    static int getKchoanthanhOrder(List<NguyenLieu> itemOrders)
    {
        // Charges gems only for the shortfall. Needing 5 with 2 in stock and kcpt 3 costs 3 * 3 =
        // 9; items fully in stock add nothing.
        int kc = 0;
        for (int i = 0; i < itemOrders.Count; i++)
        {
            if (getVpKho(itemOrders[i].idsanpham) < itemOrders[i].soluong)
            {
                kc += GameController.instance.dataNongSan.data[itemOrders[i].idsanpham].kcpt * (itemOrders[i].soluong - getVpKho(itemOrders[i].idsanpham));
            }
        }
        return kc;
    }

    static int getExpOrder(List<NguyenLieu> itemOrders)
    {
        int exp = 0;
        for (int i = 0; i < itemOrders.Count; i++)
        {
            // timept / 60 is integer division done before multiplying, and the player level is
            // added once per item. timept 90, quantity 2 and level 3 give 1 * 2 + 3 = 5.
            exp +=( GameController.instance.dataNongSan.data[itemOrders[i].idsanpham].timept / 60 * itemOrders[i].soluong) + getLevel();
        }
        return exp;
    }
    static int getSlItemOrder()
    {
        // This value is the exclusive upper bound for the item count in newListOrder and newOrder,
        // so an order holds at most one item fewer than the value returned.
        if (getLevel() < 3)
        {
            return 2;
        }
        else if (getLevel() == 3)
        {
            return 3;
        }
        else if (getLevel() >= 4 && getLevel() <7)
        {
            return 4;
        }
        else if (getLevel() >= 7 && getLevel() < 12)
        {
            return 5;
        }
        else if (getLevel() >= 12 && getLevel() < 15)
        {
            return 6;
        }
        else if (getLevel() >= 15)
        {
            return 7;
        }
        return 2;
    }

    static int getSoluongVPorder()
    {
        // Levels below 2 return 1, so Random.Range(1, 1) yields quantity 1. At level 5 the bound
        // is 4, which allows quantities 1 to 3.
        if (getLevel() >= 2 && getLevel() <5)
        {
            return 2;
        }
        else if (getLevel() >= 5 && getLevel() < 10)
        {
            return 4;
        }
        else if (getLevel() >= 10 && getLevel() < 15)
        {
            return 7;
        }
        else if (getLevel() >= 15 && getLevel() < 20)
        {
            return 10;
        }
        else if (getLevel() >= 20)
        {
            return 14;
        }
        return 1;
    }

    static int getIdVpOrder()
    {
 
        int ran = UnityEngine.Random.Range(0, listIdvpUnlock.Count);
        return listIdvpUnlock[ran];
    }
    


    /// SEND ORDER
    public static void setCheckSendOrder(int vl)
    {
        PlayerPrefs.SetInt("sendorder", vl);
    }
    public static bool checkSendOrder()
    {
        if (PlayerPrefs.GetInt("sendorder")>0)
        {
            return true;
        }

        return false;
    }

    public static void setSendOrder(int gold, int exp)
    {
        // Sets the pending flag and stores gold and exp together. checkSendOrder then reports true
        // until setCheckSendOrder stores 0 or less.
        setCheckSendOrder(1);
        PlayerPrefs.SetInt("goldOrder",gold);
        PlayerPrefs.SetInt("expOrder",exp);
    }

    public static  int getGoldOrder()
    {
        return PlayerPrefs.GetInt("goldOrder");
    }

    public static int getExpOrder()
    {
        return PlayerPrefs.GetInt("expOrder");
    }

    /// nhânvật
    public static void chonNhanvat(int id)
    {
        PlayerPrefs.SetInt("nhanvat",id);
    }

    public static int getNhanvat()
    {
        return PlayerPrefs.GetInt("nhanvat");
    }

    ///save namenNV
    public static void setNamePlayer(string nameplayer)
    {
        PlayerPrefs.SetString("namePlayer", nameplayer);
    }

    public static string getNamePlayer()
    {
        return PlayerPrefs.GetString("namePlayer");
    }

    /// save pos player
    public static bool checkSavePosnv()
    {
        // Only savePosNhanvat sets this flag; until it runs, getPosNV reads all three coordinates
        // as 0.
        if (PlayerPrefs.GetInt("savePosNhanvat")>0)
        {
            return true;
        }

        return false;
    }

    public static void savePosNhanvat(Vector3 posnv)
    {
        PlayerPrefs.SetInt("savePosNhanvat", 1);
        PlayerPrefs.SetFloat("posnvx", posnv.x);
        PlayerPrefs.SetFloat("posnvy", posnv.y);
        PlayerPrefs.SetFloat("posnvz", posnv.z);
    }

    public static Vector3 getPosNV()
    {
        return new Vector3(PlayerPrefs.GetFloat("posnvx"),PlayerPrefs.GetFloat("posnvy"),PlayerPrefs.GetFloat("posnvz"));
    }

    public static bool checkSavePosnpc(int id)
    {
        // Same per-id flag for NPC positions, set by savePosnpc.
        if (PlayerPrefs.GetInt("savePosnpc"+id) > 0)
        {
            return true;
        }

        return false;
    }

    public static void savePosnpc(int id, Vector3 posnv)
    {
        PlayerPrefs.SetInt("savePosnpc" + id, 1);
        PlayerPrefs.SetFloat("posnpcx" + id, posnv.x);
        PlayerPrefs.SetFloat("posnpcy" + id, posnv.y);
        PlayerPrefs.SetFloat("posnpcz" + id, posnv.z);
    }

    public static Vector3 getPosnpc(int id)
    {
        return new Vector3(PlayerPrefs.GetFloat("posnpcx"+id), PlayerPrefs.GetFloat("posnpcy"+id), PlayerPrefs.GetFloat("posnpcz"+id));
    }

    /// save nhiemvu
    public static void setNhiemvu(int value)
    {
        PlayerPrefs.SetInt("Nhiemvu",value );
    }

    public static int getNhiemvu()
    {
        return PlayerPrefs.GetInt("Nhiemvu");
    }

    ///thuhoach
    public static void removeThuhoach(int idsp)
    {
        // Resets this product's harvest counter to 0, and addNvThuhoach accumulates from there.
        PlayerPrefs.SetInt("thuhoach"+idsp,0);
    }

    public static void addNvThuhoach(int idsp, int sl)
    {
        // As in setBuilding, the mission recheck is skipped while getHuongdan returns true.
        PlayerPrefs.SetInt("thuhoach" + idsp, getNvThuhoach(idsp) +sl);
        if (!getHuongdan())
        {
            NhiemvuControll.instance.checkNhiemvu(getNhiemvu());
        }
    }

    public static int getNvThuhoach(int idsp)
    {
        return  PlayerPrefs.GetInt("thuhoach"+idsp);
    }

    ///banhang
    public static void removeBanhang(int idsp)
    {
        PlayerPrefs.SetInt("Banhang"+idsp,0);
    }

    public static void addNvBanhang(int idsp, int sl)
    {
        PlayerPrefs.SetInt("Banhang" + idsp, getNvBanhang(idsp)+sl);
        if (!getHuongdan())
        {
            NhiemvuControll.instance.checkNhiemvu(getNhiemvu());
        }
    }

    public static int getNvBanhang(int idsp)
    {
        return PlayerPrefs.GetInt("Banhang"+idsp);
    }

    public static void setReceived(int id, int vl)
    {
        PlayerPrefs.SetInt("danhan" + id, vl);
    }

    public static bool getReceived(int id)
    {
        if (PlayerPrefs.GetInt("danhan" + id) > 0)
        {
            return true;
        }

        return false;
    }
    public static void setPts(int vl)
    {
        PlayerPrefs.SetInt("pts",vl);

    }

    public static int  getPts()
    {
        return PlayerPrefs.GetInt("pts");
    }

    public static void setDailyTask(string loai, int vl)
    {
        PlayerPrefs.SetInt(loai, vl);
    }
	public static void addDailyTask(string loai, int vl)
	{
		// The type string itself is the key, so any string names a counter. After adding,
		// DailyTaskControll.luuPts runs.
		PlayerPrefs.SetInt(loai, getDailyTask(loai)+ vl);
		DailyTaskControll.luuPts();
	}

    public static int getDailyTask(string loai)
    {
        return PlayerPrefs.GetInt(loai);
    }

    ///huongdan
    public static void setHuongdan(int vl)
    {
        PlayerPrefs.SetInt("huongdan",vl);
    }

    public static bool getHuongdan()
    {
        // Returns true until a positive value is stored, so an unset key reads as true and the
        // mission rechecks in this class stay off.
        if (PlayerPrefs.GetInt("huongdan") >0 )
        {
            return false;
        }

        return true;
    }

    ///huongdan
    public static void setBuocHuongdan(int vl)
    {
        PlayerPrefs.SetInt("buochuongdan",vl);
    }

    public static bool getBuocHuongdan()
    {
        // Same inverted flag for the "buochuongdan" key.
        if (PlayerPrefs.GetInt("buochuongdan") > 0)
        {
            return false;
        }

        return true;
    }

}
