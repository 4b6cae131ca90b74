/*
 * While an ObjFollow rests over this slot and child 0 is inactive, it is sent to the linked
 * building's vachamThemSX. Its collider is disabled so it is handled once.
 */
using UnityEngine;

public class VaChamItemake : MonoBehaviour {
    [SerializeField]
    private NhamayControll nhamayControll;

    private void OnTriggerStay2D(Collider2D collision) {
        if (collision.tag == "objFollow") {
            if (!transform.GetChild(0).gameObject.activeInHierarchy) {
                collision.GetComponent<CircleCollider2D>().enabled = false;
                nhamayControll.vachamThemSX(collision.GetComponents<ObjFollow>()[0].idspnhamay);
            }
        }
    }
}
