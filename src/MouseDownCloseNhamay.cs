/*
 * Closes the factory production canvas when this collider is pressed away from UI while
 * PlayerPrefsController.getHuongdan() is false. Releasing the press hands control back to
 * GameController.delayMouseDown.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class MouseDownCloseNhamay : MonoBehaviour
{
    [SerializeField] NhamayControll nhamayControll;

    private void OnMouseDown()
    {
        // Set before the checks, so a press over UI or during the tutorial still marks the mouse
        // as down.
        Util.mouseDown = true;
        if (!EventSystem.current.IsPointerOverGameObject() && !PlayerPrefsController.getHuongdan())
        {
            nhamayControll.closeCVsanxuat();
            Util.mouseDown = true;
        }
    }
    private void OnMouseUp()
    {
        GameController.instance.delayMouseDown();
    }
}
