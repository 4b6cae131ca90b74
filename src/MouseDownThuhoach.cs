/*
 * Forwards this collider's mouse down and up to the factory and the creature controller. Either
 * one, both or neither may be assigned. Each assigned controller gets every event, and a null one
 * is skipped.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseDownThuhoach : MonoBehaviour
{
    public NhamayControll nhamayControll;
    public ConvatControll convatControll;

    private void OnMouseDown()
    {
        if (this.nhamayControll != null)
        {
            nhamayControll.OnMouseDown();
        }
        if (this.convatControll != null)
        {
            this.convatControll.OnMouseDown();
        }
    }
    public void OnMouseUp()
    {
        if (this.nhamayControll != null)
        {
            nhamayControll.OnMouseUp();
        }
        if (this.convatControll != null)
        {
            this.convatControll.OnMouseUp();
        }
    }
}
