using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The timer pop-up over a growing plot, tree or animal: it counts the time left down, names the
/// product and offers to finish at once for gems. GameController.showCvTime calls _Dem before it
/// sets idsp and objClick, so the name and the gem price are filled in Start.
/// </summary>
public class DonghoGame : MonoBehaviour
{
    public int idsp;
    /// <summary>
    /// The tapped object; it carries exactly one of CaylaunamControll, ConvatControll or
    /// OdatControll.
    /// </summary>
    public GameObject objClick;
    [SerializeField]
    private Text txtTime;
    [SerializeField]
    private Text txtName;
    [SerializeField]
    private Text txtGem;
    [SerializeField]
    private Button btnGem;
    private int timeClock;

    void Start()
    {
        txtName.text = Util.checkLanguage() ? GameController.instance.dataNongSan.data[idsp].nameV : GameController.instance.dataNongSan.data[idsp].nameE;
        txtGem.text = getKcpt() + "";
        btnGem.onClick.AddListener(btnGemClick);
    }
    public void _Dem(int timeclock)
    {
        timeClock = timeclock;
        txtTime.text = getFormatTime(timeClock);
        StartCoroutine(chayDem());
    }
    /// <summary>
    /// Ticks once per second by restarting itself until the time is up. The gem price is read
    /// again each tick, since it falls as the time left shrinks.
    /// </summary>
    IEnumerator chayDem()
    {
        yield return new WaitForSeconds(1);
        if (timeClock > 0)
        {
            timeClock--;
            txtTime.text = getFormatTime(timeClock);
            txtGem.text = getKcpt() + "";
            StartCoroutine(chayDem());
        }
    }
    private int getKcpt()
    {
        if (objClick.GetComponent<CaylaunamControll>())
        {
            return objClick.GetComponent<CaylaunamControll>().getKcpt();
        }
        if (objClick.GetComponent<ConvatControll>())
        {
            return objClick.GetComponent<ConvatControll>().getKcpt();
        }
        return objClick.GetComponent<OdatControll>().getKcpt();
    }
    /// <summary>
    /// The object itself checks and takes the gems; the pop-up closes either way.
    /// </summary>
    private void btnGemClick()
    {
        if (objClick.GetComponent<CaylaunamControll>())
        {
            objClick.GetComponent<CaylaunamControll>().buyKcpt();
        }
        else if (objClick.GetComponent<ConvatControll>())
        {
            objClick.GetComponent<ConvatControll>().buyKcpt();
        }
        else
        {
            objClick.GetComponent<OdatControll>().buyKcpt();
        }
        Destroy(gameObject);
    }
    /// <summary>
    /// Same format as the factory timer: "h:m:s" from an hour up, "m:ss" from a minute up, else
    /// the seconds alone. Example: 125 gives "2:05".
    /// </summary>
    private string getFormatTime(int time)
    {
        string formatTime = string.Empty;
        int hours = Mathf.RoundToInt(time / 3600);
        int minutes = Mathf.RoundToInt(time % 3600 / 60);
        int seconds = Mathf.RoundToInt(time % 3600 % 60);
        if (hours > 0)
        {
            formatTime = hours + ":" + minutes + ":" + seconds;
        }
        else
        {
            if (minutes > 0)
            {
                if (seconds > 0)
                {
                    formatTime = minutes + ":" + seconds;
                    if (seconds < 10)
                    {
                        formatTime = minutes + ":0" + seconds;
                    }
                }
                else
                {
                    formatTime = minutes + ":00";
                }
            }
            else
            {
                formatTime = seconds + "";
            }
        }
        return formatTime;
    }
}
