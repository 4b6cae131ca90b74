/*
 * Opens an assigned dialog only on a short, still tap on this collider. OnMouseDown records where
 * and when the press began. OnMouseUp measures the tap against that record and the shared Util
 * flags. Warehouse-tagged buildings also switch the dialog to a tab.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseDownShowDialog : MonoBehaviour
{
    [SerializeField] GameObject dialog;
    [SerializeField] int id;
    Vector3 vitricu;
    /// <summary>
    /// Press start time; OnMouseUp measures the tap length from it.
    /// </summary>
    float mouseTime = 0;

    private void OnMouseDown()
    {
        if (!EventSystem.current.IsPointerOverGameObject() && !Util.showPanel)
        {
            // The press only starts when no panel is open and the pointer is off UI. Otherwise
            // vitricu and mouseTime keep the previous press's values.
            vitricu = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mouseTime = Time.time;          
            Util.mouseDown = true;
        }
    }
    public void OnMouseUp()
    {
        // Any release clears the press flag after a delay, a tap or not.
        GameController.instance.delayMouseDown();
        // Counts as a tap only if the release lands within 0.2 world units of the press, under 0.2
        // s later, and no drag is flagged. A press at t=1.00 released at t=1.15 passes; one
        // released at t=1.25 does not.
        if (!EventSystem.current.IsPointerOverGameObject() && Vector3.Distance(vitricu, Camera.main.ScreenToWorldPoint(Input.mousePosition)) < 0.2f && Time.time - mouseTime < 0.2f && !Util.checkDiChuyen)
        {
            if (!PlayerPrefsController.getHuongdan())
            {
                dialog.SetActive(true);
                Util.showPanel = true;
                // Only the two warehouse tags carry a KhoControll on their dialog; the serialized
                // id picks the tab to open.
                if (this.gameObject.tag == "nhakho" || this.gameObject.tag == "nhanongsan")
                {
                    dialog.GetComponent<KhoControll>().btnTabClick(id);
                }
            }
        }
    }
}
