/*
 * Starts a drag-spawned object from this UI element on each drag event. checkConvat set spawns
 * convat's food, a linked NhamayControll spawns a product follower, and otherwise a collision
 * object of type loai is spawned.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DragObj : MonoBehaviour, IDragHandler {
    public EnumGame.CONVAT convat;
    public bool checkConvat;
    public NhamayControll nhamayControll;
    public int idSPNhamay;
    private bool checkInstance;
    public EnumGame.LOAI loai = EnumGame.LOAI.NULL;
    
    public void OnDrag(PointerEventData eventData) {
        if (checkConvat) {
            GameController.instance.instanObjThucan(convat, gameObject.transform.position);
        } else if(nhamayControll != null && gameObject.activeInHierarchy) {
            // Child 0 is the lock overlay set by NhamayControll.loadCVSanxuat, so locked products
            // start no drag.
            if (!gameObject.transform.GetChild(0).gameObject.activeInHierarchy) {
                GameController.instance.instanObjFollowNhamay(gameObject);
            }
        }  else {
            GameController.instance.instanObjVaCham(loai, gameObject.transform.position);
        }
    }
}
