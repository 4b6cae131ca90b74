/*
 * Reports whether a pointer is over a UI element using the current EventSystem, and returns false
 * when no EventSystem exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class InputUtil
{
    public static bool CheckMouseOnUI()
    {
        if (!EventSystem.current)
            return false;

        if (Input.touchSupported)
        {
            // When touches are present, each finger is checked by its fingerId and any hit returns
            // true. With no touches, or without touch support, the default pointer is checked.
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (EventSystem.current.IsPointerOverGameObject(Input.GetTouch(i).fingerId))
                    {
                        return true;
                    }
                }
                return false;
            }
            else
            {
                return EventSystem.current.IsPointerOverGameObject();
            }
        }
        else
        {
            return EventSystem.current.IsPointerOverGameObject();
        }
    }

}
