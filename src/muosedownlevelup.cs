/*
 * On a short tap on this object, raises the player one level and adds 1000 gold and 20 gems.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class muosedownlevelup : MonoBehaviour {
    private Vector3 vitricu;
    private float mouseTime;
    public void OnMouseDown() {
        if(!EventSystem.current.IsPointerOverGameObject()  && !Util.showPanel) {
            vitricu = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mouseTime = Time.time;
            Util.mouseDown = true;
        }
    }

    public void OnMouseUp() {
        // delayMouseDown is called on every release, whether or not the press counted as a tap.
        GameController.instance.delayMouseDown();
        // A tap counts only when the pointer moves under 0.2 world units within 0.2 seconds, with
        // no panel open and no UI under it.
        if(!Util.showPanel && !Util.checkInstance && !Util.checkDiChuyen && !EventSystem.current.IsPointerOverGameObject()  && 
            Vector3.Distance(vitricu, Camera.main.ScreenToWorldPoint(Input.mousePosition))< 0.2f && (Time.time-mouseTime)< 0.2f) {
            GameController.instance.setLevelUp(PlayerPrefsController.getLevel() + 1);
            PlayerPrefsController.addGold(1000);
            PlayerPrefsController.addGem(20);
        }
    }
}
