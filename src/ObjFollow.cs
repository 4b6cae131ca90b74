/*
 * Shows a temporary sprite that tracks the pointer until the left mouse button is released, with
 * camera movement locked through GameManager meanwhile. Start picks the sprite and Update moves it
 * each frame. On release, Update shows the source item again, unlocks the camera, runs the
 * Noichuyen harvest and production checks and destroys this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjFollow : MonoBehaviour
{
    public EnumGame.LOAI loai;

    public EnumGame.CONVAT convat;

    public bool checkConvat;

    public GameObject itemnhamay;

    public int idspnhamay;

    public int idnhamay;

    [SerializeField]
    private SpriteRenderer spr;
    // Start is called before the first frame update
    void Start()
    {
        GameManager.instance.LockCam();
        // The sprite source is chosen in order: the animal enum when checkConvat is set, else the
        // factory item's Image sprite (hiding that item), else the spLoai entry for loai. Other
        // loai values keep the existing sprite.
        if (checkConvat)
        {
            spr.sprite = getIdSprite(convat);
        }
        else
        {
            if (itemnhamay != null)
            {
                itemnhamay.SetActive(false);
                spr.sprite = itemnhamay.GetComponent<Image>().sprite;
            }
            else
            {
                switch (loai)
                {
                    case EnumGame.LOAI.TUOINUOC:
                        spr.sprite = GameController.instance.spLoai[0];
                        break;
                    case EnumGame.LOAI.THUHOACH:
                        spr.sprite = GameController.instance.spLoai[1];
                        break;
                    case EnumGame.LOAI.THUHOACH_LN:
                        spr.sprite = GameController.instance.spLoai[2];
                        break;
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Converting to Vector2 drops the z from ScreenToWorldPoint, so the object sits at z 0.
        transform.position = new Vector2(point.x, point.y);
        if (Input.GetMouseButtonUp(0))
        {
            if (itemnhamay != null)
            {
                itemnhamay.SetActive(true);
            }
            GameManager.instance.UnlockCam();
            Noichuyen.instance.checkThuhoach();
            Noichuyen.instance.checkSanxuat();
            Destroy(gameObject);
        }
    }
    private Sprite getIdSprite(EnumGame.CONVAT loai)
    {
        // Maps the enum to a dataNongSan index; for example, BO gives 2 and ONG gives 5, and any
        // other value gives 0.
        int val = 0;
        switch (loai)
        {
            case EnumGame.CONVAT.LON:
                val = 1;
                break;
            case EnumGame.CONVAT.BO:
                val = 2;
                break;
            case EnumGame.CONVAT.CUU:
                val = 3;
                break;
            case EnumGame.CONVAT.ONG:
                val = 5;
                break;
        }
        return GameController.instance.dataNongSan.data[val].icon;
    }
}
