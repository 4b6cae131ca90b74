/*
 * Holds the rectangle of a sprite map view. On Awake it can size the rectangle to the screen and
 * shift the object so the rectangle is centred on the origin. In the editor it outlines the
 * rectangle with yellow gizmo lines.
 */
using UnityEngine;

public class SpriteMapViewport : MonoBehaviour
{
    public Rect viewPort;
    public bool useScreenSize = true;
    void Awake()
    {
        if (useScreenSize)
        {
            viewPort = new Rect(0, 0, Native2dScreenUtil.GetScreenWidth(), Native2dScreenUtil.GetScreenHeight());
            // Shifting by half the size puts the bottom-left corner at (-w/2, -h/2). An 800x600
            // screen gives (-400, -300), and z is kept.
            this.transform.position = new Vector3(-viewPort.width / 2, -viewPort.height / 2, this.transform.position.z);
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        // The edges run left, top, right, bottom from the object's position and use only viewPort
        // width and height, drawn at z 0.
        Gizmos.DrawLine(new Vector3(this.transform.position.x, this.transform.position.y, 0), new Vector3(this.transform.position.x, viewPort.height + this.transform.position.y, 0));
        Gizmos.DrawLine(new Vector3(this.transform.position.x, viewPort.height + this.transform.position.y, 0), new Vector3(this.transform.position.x + viewPort.width, viewPort.height + this.transform.position.y, 0));
        Gizmos.DrawLine(new Vector3(this.transform.position.x + viewPort.width, viewPort.height + this.transform.position.y, 0), new Vector3(this.transform.position.x + viewPort.width, this.transform.position.y, 0));
        Gizmos.DrawLine(new Vector3(this.transform.position.x + viewPort.width, this.transform.position.y, 0), new Vector3(this.transform.position.x, this.transform.position.y, 0));
    }
}
