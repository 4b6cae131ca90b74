/*
 * Sets Util.mouseDown on press and calls GameController.delayMouseDown on release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseDownUIDontMove : MonoBehaviour {
    private void OnMouseDown() {
        Util.mouseDown = true;
    }

    private void OnMouseUp() {
        GameController.instance.delayMouseDown();
    }

}
