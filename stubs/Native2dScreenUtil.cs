// Stand-in for the Native2dScreenUtil helper: the screen size, from Screen.
using UnityEngine;

public static class Native2dScreenUtil
{
    public static int GetScreenWidth() => Screen.width;
    public static int GetScreenHeight() => Screen.height;
}
