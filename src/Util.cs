/*
 * Holds static state and helpers shared across the game's scripts. Its flags, such as showPanel,
 * checkInstance and checkDiChuyen, are read and written by SmallHouse so that a press is ignored
 * while a move or purchase is under way. It also provides tag classifiers, camera helpers, a text
 * colour for stock counts and fixed string values.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Util : MonoBehaviour
{

    /// <summary>
    /// SmallHouse sets checkDiChuyen in beginMove and clears checkInstance after placing or
    /// cancelling. OnMouseDown ignores presses while showPanel, checkInstance or checkDiChuyen is
    /// true.
    /// </summary>
    public static bool showPanel = false, checkFirstApp = false, checkInstance = false, checkDiChuyen=false, viewPlayer= false, mouseDown = false;
    /// <summary>
    /// Position saved by SmallHouse.beginMove and restored by ButtonNo.
    /// </summary>
    public static Vector3 posOld;

    /// <summary>
    /// Price that ButtonYes deducts when a new purchase is placed.
    /// </summary>
    public static int
        giamua = 0;

   
    /// <summary>
    /// True only when the device's system language is Vietnamese. Callers pick Vietnamese or
    /// English text from it.
    /// </summary>
    public static bool checkLanguage()
    {
        if (Application.systemLanguage == SystemLanguage.Vietnamese)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns a seconds count that treats every month as 30 days and ignores the year. For month
    /// 2, day 3, 04:05:06 it gives 5,184,000 + 259,200 + 14,400 + 300 + 6 = 5,457,906.
    /// </summary>
    public static int timeNow()
    {
        DateTime dt = DateTime.Now;
        int thang = dt.Month;
        int ngay = dt.Day;
        int Hours = dt.Hour;
        int Minute = dt.Minute;
        int Second = dt.Second;
        return thang * 30 * 24 * 60 * 60 + ngay * 24 * 60 * 60 + Hours * 60 * 60 + Minute * 60 + Second;
    }
    /// <summary>
    /// Any exception from MyAdvertisement.ShowFullNormal is swallowed, so the caller carries on.
    /// </summary>
    public static void showQc()
    {
        try
        {
            MyAdvertisement.ShowFullNormal();
        }
        catch
        {
        }
    }
 
    public static bool checkRunInstance = false;
    /// <summary>
    /// False for the three tags whose buildings load their saved position in SmallHouse.Start, and
    /// true for every other tag.
    /// </summary>
    public static bool checkTagmove(string tagobj)
    {
        switch (tagobj)
        {
            case "nhaorder":return false;
            case "nhanongsan": return false;
            case "nhakho": return false;
        }
        return true;
    }
    public static bool start = false;
    public static int
        vitri = 0;
    public static Vector2 centerCamera()
    {
        // World point at the centre of the screen. ButtonYes places its message there.
        return Camera.main.ScreenToWorldPoint(new Vector2(Screen.width / 2, Screen.height / 2));
    }
    /// <summary>
    /// Tests membership in eight tags. ButtonRotate flips extra children for buildings with these
    /// tags.
    /// </summary>
    public static bool checkTagNhamay(string objtag)
    {
        switch (objtag)
        {
            case "coixaygio": return true;
            case "nhabanh": return true;
            case "nhasua": return true;
            case "nhahoaqua": return true;
            case "nhanuongthit":return true;
            case "nharuou":return true;
            case "nhabupbe":return true;
            case "nhathomay": return true;
        }
        return false;
    }
    /// <summary>
    /// Tests membership in four tags. Any other string, null included, falls through to false.
    /// </summary>
    public static bool checkTagTrangtri(string objtag)
    {
        switch (objtag)
        {
            case "trangtri1":
                return true;
            case "trangtri2":
                return true;
            case "trangtri3":
                return true;
            case "trangtri4":
                return true;
        }
        return false;
    }
    /// <summary>
    /// Tests membership in five tags, with the same fall-through to false.
    /// </summary>
    public static bool checkTagConvat(string objtag)
    {
        switch (objtag)
        {
            case "conga":
                return true;
            case "conlon":
                return true;
            case "conbo":
                return true;
            case "concuu":
                return true;
            case "nhaong":
                return true;
        }
        return false;
    }
    /// <summary>
    /// Tests membership in three tags, with the same fall-through to false.
    /// </summary>
    public static bool checkTagCayln(string objtag)
    {
        switch (objtag)
        {
            case "caychanh":
                return true;
            case "caytao":
                return true;
            case "caycherry":
                return true;
        }
        return false;
    }
    public static int checkChoGaan = 0;
    /// <summary>
    /// Maps the main camera's orthographic size to a factor in half-unit bands: below 3 gives 1,
    /// 3.7 gives 1.2, and 4.5 or more gives 1.5.
    /// </summary>
    public static float getSize()
    {
        float size = Camera.main.orthographicSize;
        float result = 1;
        if (size >= 3 && size < 3.5)
        {
            result = 1.1f;
        }
        else if (size >= 3.5 && size < 4)
        {
            result = 1.2f;
        }
        else if (size >= 4 && size < 4.5)
        {
            result = 1.3f;
        }
        else if (size >= 4.5)
        {
            result = 1.5f;
        }
        return result;
    }
   
    /// <summary>
    /// Returns white when stock covers the need and a red tone when countKho is below countNeed.
    /// Equal counts stay white.
    /// </summary>
    public static Color getColorText(int countKho,int countNeed)
    {
        Color vectorColor;
        ColorUtility.TryParseHtmlString("#FFFFFFFF", out vectorColor);
        if (countKho < countNeed)
        {
            ColorUtility.TryParseHtmlString("#FF5858FF", out vectorColor);
        }
        return vectorColor;
    }
    public static bool checkLevelUp = true;
    public static int maxLevel = 50;
    private static Dictionary<string, int> ed;

    #region Nhiemvu (listnhiemvu,listhoanthanhnhiemvu,xemvideo)                                                                                         
    public static string listmake = "listmake";
    public static string listhoanthanh = "listhoanthanh";

    #endregion

    public static string khonongsan = "khonongsan";
    public static string khosanpham = "khosanpham";

    public static string thnongsan = "thnongsan";
    public static string thsanpham = "thsanpham";
    public static string guidonhang = "guidonhang";
    public static string choan = "choan";
    public static string htnhiemvu = "htnhiemvu";
    public static string xemvideo = "xemvideo";
}
