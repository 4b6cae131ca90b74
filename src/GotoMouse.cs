/*
 * Drives the tutorial guide character. While the tutorial flag and Util.viewPlayer are both set,
 * Update picks a waypoint from the shared step Util.vitri and walks the guide there, swapping the
 * visible skin and the Spine animation. On arrival it plays "talk" and calls the matching
 * Noichuyen dialogue. Util.start is the shared moving flag that LateUpdate reads to keep the
 * camera on the guide. Start spawns the chosen character prefab under this object, and the helpers
 * work on transform.GetChild(0) and its children, expecting that prefab's skins there.
 */
using DG.Tweening;
using LORDABEX;
using Spine.Unity;
using UnityEngine;

public class GotoMouse : MonoBehaviour
{
    
    public static GotoMouse instance;

    /// <summary>
    /// Waypoints for the tutorial steps; posgoc is the home spot, used for step 16 and saved as the
    /// character position when the tutorial is on at start.
    /// </summary>
    public Transform hdPos1, hdPos2, hdPos3, hdPos4, hdPos5, posgoc;

    public float speed = 0.5f;
    public Vector2 target;

    Vector3 vitricu;

    float m_touchTime;
    Vector3 m_touchPos;

    [SerializeField] GameObject[] objNhanvat;

    private Node startNode;
    private Path listPath;

    void Start()
    {
        if (PlayerPrefsController.getHuongdan())
        {
            PlayerPrefsController.savePosNhanvat(posgoc.position);
        }
        target = transform.position;
        Instantiate(objNhanvat[PlayerPrefsController.getNhanvat()], transform.position, Quaternion.identity, transform);
    }

    void Update()
    {
        // Outside the tutorial, or while viewPlayer is false, Update does nothing; otherwise the
        // camera is locked on every frame.
        if (PlayerPrefsController.getHuongdan() && Util.viewPlayer)
        {
            Debug.Log("GotoMouse => Update");
            GameManager.instance.LockCam();

            // Only vitri 0, 2, 5, 8, 13 and 16 choose a target; any other value keeps the previous
            // target and start flag.
            if (Util.vitri == 0)
            {
                Util.start = true;
                target = hdPos1.position;
            }
            else if (Util.vitri == 2)
            {
                Util.start = true;
                target = hdPos2.position;
            }
            else if (Util.vitri == 5)
            {
                Util.start = true;
                target = hdPos3.position;
            }
            else if (Util.vitri == 8)
            {
                Util.start = true;
                target = hdPos4.position;
            }
            else if (Util.vitri == 13)
            {
                Util.start = true;
                target = hdPos5.position;
            }
            else if (Util.vitri == 16)
            {
                Util.start = true;
                target = posgoc.position;
            }

            if (Util.start)
            {
                float Distance = Vector3.Distance(transform.position, target);
                // Once the remaining gap is within one step, MoveTowards puts the guide exactly on
                // target, so the exact zero test is reached.
                if (Distance == 0)
                {
                    // Clearing start here makes arrival fire the dialogue once; the vitri branches
                    // above set it true again next frame, so the talk call can repeat while vitri is
                    // unchanged.
                    Util.start = false;
                    setAnimPlayer("talk");

                    // Step 16 has no dialogue branch, so arriving home only switches to the talk
                    // animation.
                    if (Util.vitri == 0)
                    {
                        Noichuyen.instance.talk1();
                    }
                    if (Util.vitri == 2)
                    {
                        Noichuyen.instance.talk2();
                    }
                    if (Util.vitri == 5)
                    {
                        Noichuyen.instance.talk4();

                        setActivePlayer(3);
                    }
                    if (Util.vitri == 8)
                    {
                        Noichuyen.instance.talk6();

                        setActivePlayer(2);
                    }
                    if (Util.vitri == 13)
                    {
                        Noichuyen.instance.talk9();

                        setActivePlayer(2);
                    }
                }
                else
                {

                    transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
                    // Each step shows a fixed skin index while walking; step 2 keeps whichever
                    // skin is already active.
                    if (Util.vitri == 0)
                    {
                        setActivePlayer(2);
                    }
                    if (Util.vitri == 5)
                    {
                        setActivePlayer(3);
                    }
                    if (Util.vitri == 8)
                    {
                        setActivePlayer(2);
                    }
                    if (Util.vitri == 13)
                    {
                        setActivePlayer(3);
                    }
                    if (Util.vitri == 16)
                    {
                        setActivePlayer(0);
                    }

                    // Keeps start set so LateUpdate keeps following the walking guide.
                    Util.start = true;
                    setOrderPlayer();
                    setAnimPlayer("run");
                }
            }
        }


    }

    private void LateUpdate()
    {
        if (Util.viewPlayer && Util.start && PlayerPrefsController.getHuongdan())
        {
            if (Util.vitri != 16)
            {
                // Lerp with speed as t (0.5) closes half the gap each frame toward the guide plus
                // the offset, so the camera settles at y +0.5 and z -70 from the guide.
                Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, transform.position
                + new Vector3(0, 0.5f, -70f), speed);
            }
        }
    }

    public void setAnimPlayer(string animplayer)
    {
        // Only skins active in the hierarchy get the new name, and only when it differs from the
        // current one.
        for (int i = 0; i < transform.GetChild(0).childCount - 1; i++)
        {
            if (transform.GetChild(0).GetChild(i).gameObject.activeInHierarchy)
            {
                if (transform.GetChild(0).GetChild(i).GetComponent<SkeletonAnimation>().AnimationName != animplayer)
                {
                    transform.GetChild(0).GetChild(i).GetComponent<SkeletonAnimation>().AnimationName = animplayer;
                }
            }
        }
    }

    void setActivePlayer(int index)
    {
        // Does nothing when the requested skin is already active; otherwise the loop hides the
        // others, then the one at index is shown.
        if (!transform.GetChild(0).GetChild(index).gameObject.activeInHierarchy)
        {
            for (int i = 0; i < transform.GetChild(0).childCount - 1; i++)
            {
                transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
            }
            transform.GetChild(0).GetChild(index).gameObject.SetActive(true);
        }
    }

    void setOrderPlayer()
    {
        for (int i = 0; i < transform.GetChild(0).childCount - 1; i++)
        {
            if (transform.GetChild(0).GetChild(i).gameObject.activeInHierarchy)
            {
                // Lower on screen draws on top. y = 2.35 gives (int)(-23.5) = -23, plus 1 is -22,
                // while y = -1.2 gives 12 + 1 = 13; the cast truncates toward zero.
                transform.GetChild(0).GetChild(i).GetComponent<MeshRenderer>().sortingOrder = (int)(transform.position.y * -10f) + 1;
            }
        }
    }
}
