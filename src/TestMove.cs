/*
 * Runs a grid path search for testing. Pressing the mouse records the node under the object, and a
 * release less than 0.2 seconds later turns the pointer position into an end node and asks
 * GameManager.FindPath for a path. From then on, every frame in which target differs from the
 * object's position logs each node of the path.
 */
using UnityEngine;
using LORDABEX;

public class TestMove : MonoBehaviour {
    float m_touchTime;
    Vector3 m_touchPos;
    public Vector2 target;
    public float speed;
    Node startNode;
    LORDABEX.Path listPath;
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {

            m_touchTime = Time.realtimeSinceStartup;
            m_touchPos = Input.mousePosition;
            startNode = new Node((int)GameManager.instance.FindNodeInMaps(this.transform.position).x, (int)GameManager.instance.FindNodeInMaps(this.transform.position).y);
        }
        else if (Input.GetMouseButtonUp(0) && Time.realtimeSinceStartup - m_touchTime < 0.2f)
        {
            #region demo move
            target = GameManager.instance.FindNodeInMaps(Camera.main.ScreenToWorldPoint(Input.mousePosition));
            Node endNode = new Node((int)target.x, (int)target.y);
            listPath = GameManager.instance.FindPath(startNode, endNode);
            Debug.Log("listPath =" + listPath.m_path.Count);
            #endregion
        }
        float distance = Vector3.Distance(this.transform.position, target);
        if (distance != 0 && listPath.m_path != null)
        {
            for (int i = 0; i < listPath.m_path.Count; i++)
            {
                Debug.Log("listPath.m_path[" + i + "]=" + listPath.m_path[i]);
            }
        }
    }

}
