/*
 * Drives a settings dialog: on enable it sets the music and sound toggle animators from stored
 * preferences. The toggle handlers read the stored state from PlayerPrefsController, play the
 * opposite animation and write the flipped value back. The close and exit handlers hand the dialog
 * over to GameController.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogControl : MonoBehaviour
{
    #region Member Variable
    [Header("Dialog setting")]
    public bool dialogSetting;

    public bool checkShowInCV = false;

    [SerializeField]
    private Animator animMusic;

    [SerializeField]
    private Animator animSound;
    #endregion

    #region MonoBehaviour function
    void OnEnable()
    {
        if (dialogSetting)
        {
            loadDialogsetting();
        }
    }
    #endregion

    #region Functions
    public void loadDialogsetting()
    {
        if (PlayerPrefsController.getOnMusic())
        {
            // Both animators are driven through the same "onmusic" bool, so the sound toggle's
            // controller must also define that parameter name.
            animMusic.SetBool("onmusic", true);
        }
        else
        {
            animMusic.SetBool("onmusic", false);
        }
        if (PlayerPrefsController.getOnSound())
        {
            animSound.SetBool("onmusic", true);
        }
        else
        {
            animSound.SetBool("onmusic", false);
        }
    }
    #endregion

    #region Button Function
    public void btnMusicClick()
    {
        // When music reads as on, the toggle animates off and 1 is stored; otherwise it animates
        // on and 0 is stored. SoundController is then given the state read back after the write.
        if (PlayerPrefsController.getOnMusic())
        {
            animMusic.SetBool("onmusic", false);
            PlayerPrefsController.setMusic(1);
        }
        else
        {
            animMusic.SetBool("onmusic", true);
            PlayerPrefsController.setMusic(0);
        }
        SoundController.instance.onMusic(PlayerPrefsController.getOnMusic());
    }

    public void btnSoundClick()
    {
        if (PlayerPrefsController.getOnSound())
        {
            animSound.SetBool("onmusic", false);
            PlayerPrefsController.setSound(1);
        }
        else
        {
            animSound.SetBool("onmusic", true);
            PlayerPrefsController.setSound(0);
        }
    }
    public void btnCloseClick()
    {
        GameController.instance.closeDialog(gameObject, checkShowInCV);
    }
    public void btnExitClick()
    {
        gameObject.SetActive(false);
        GameController.instance.showDialogExit();
    }
    #endregion

    #region Button Order
    public void btnSendOrderClick()
    {

    }
    public void btnDeleteOrderClick()
    {

    }
    public void btnOrderClick(int id)
    {

    }
    #endregion
}
