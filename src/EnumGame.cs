/*
 * Groups enum types inside a MonoBehaviour that has no other members. Members take values from 0
 * in declaration order, so inserting or reordering members changes every integer cast of them.
 */
using UnityEngine;

public class EnumGame : MonoBehaviour
{
    public enum LOAICAY
    {
        LUA,
        NGO,
        BINGO,
        DUAHAU,
        BONG,
        NHOTIM,
        NHOTRANG
    }
    public enum LOAICAYLAUNAM
    {
        CHANH,
        TAO,
        CHERRY
    }
    public enum LOAI
    {
        TUOINUOC,
        THUHOACH,
        THUHOACH_LN,
        NULL,
        CHOAN,
    }

    public enum NHAMAY
    {
        COIXAYGIO,
        NHABANH,
        NHASUA,
        NHAHOAQUA,
        NHABBQ,
        NHARUOU,
        NHABUPBE,
        NHAMAY
    }
    public enum CONVAT
    {
        GA,
        LON,
        BO,
        CUU,
        ONG,
        NULL
    }

}
