/*
 * Pause-menu panel that finds its child buttons and the sibling settlement dialog on Start and
 * wires each button to a handler. Continue restores time and reopens the battle panel for the
 * current game mode. Restart and Go Home open the settlement panel, call its Judge with 1 or 2 to
 * show the matching confirmation, then hide this panel. The video button grants bonus balls
 * through an ad callback. Continue and Restart both pass any pending mGameData.currentPlusCount to
 * the map's AddSmallBallInRound.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISetting : BaseView
{
    Button continueButton;
    Button restartButton;
    Button goHomeButton;
    Button vedioButton;
    GameObject dialog;
    public Sprite addBallImage;
    Button NOADSButton;
    /// <summary>
    /// Every lookup uses a fixed child path, so if a child is renamed in the scene, Find returns
    /// null and the GetComponent call throws.
    /// </summary>
    void Start ()
    {
        continueButton = transform.Find("BtnContinue").GetComponent<Button>();
        restartButton = transform.Find("BtnReStart").GetComponent<Button>();
        goHomeButton = transform.Find("BtnGoHome").GetComponent<Button>();
        vedioButton = transform.Find("ViedioPBall").GetComponent<Button>();
        NOADSButton = transform.Find("NOADSButton").GetComponent<Button>();
        dialog = transform.parent.Find("UISettlement/dialog").gameObject;
        continueButton.onClick.AddListener(OnContinueButtonClick);
        restartButton.onClick.AddListener(OnRestartButtonClick);
        goHomeButton.onClick.AddListener(OnGoHomeButtonClick);
        vedioButton.onClick.AddListener(OnVedioButtonClick);
        NOADSButton.onClick.AddListener(OnNOADSButtonClick);
    }
    private void OnNOADSButtonClick()
    {
        UnityAdsAndAdmob.NoAdsForPanel();
    }
    void OnVedioButtonClick()
    {
        // The callback treats result 1 as a finished video. Only then does it add five balls, show
        // a one-item award tip and reset the award tracking to the current level with count 0. Any
        // other result changes nothing.
        UnityAdsAndAdmob._ins.ShowRewardVedio((result) =>
        {
            if (result == 1)
            {
                mGameData.currentPlusCount += 5;
                Sprite[] sprites = new Sprite[] { addBallImage };
                int[] count = new int[] { 5 };
                GameController._instance.OpenUIAwardTip(1, sprites, count);
                mGameData.awardBallLevel = mGameData.currentLevel;
                mGameData.awardBallCount = 0;
            }
        });
    }
    void OnContinueButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        mGameData.OnBattle = true;
        // Time scale goes back to 1 before the mode-specific battle panel is reopened.
        Time.timeScale = 1f;
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            GameController._instance.OpenUIBattle();
        }
        else if (mGameData.mGameModel == GameModel.H_Battle)
        {
            GameController._instance.OpenUIH_Battle();
        }
        else if (mGameData.mGameModel == GameModel.C_Battle)
        {
            GameController._instance.OpenUILoopBattle();
        }
        // Only a positive pending count is forwarded, so a zero tally never calls into the map.
        if (mGameData.currentPlusCount > 0)
        {
            GameController._instance.mapRoot.AddSmallBallInRound(mGameData.currentPlusCount);
        }
    }
    void OnRestartButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        GameController._instance.mapRoot._IsDie = false;
        UnityAdsAndAdmob.ShowBanner();
        // Judge(1) titles the dialog as the restart confirmation. Setting isResult to false
        // afterwards makes the dialog's No button close it and reopen this settings panel, rather
        // than only hiding the dialog.
        GameController._instance.OpenUISettlement();
        PanelManager.instance.uiSettlement.Judge(1);
        PanelManager.instance.uiSettlement.isResult = false;
        // In level mode the battle panel's movement control is hidden while the dialog is up.
        if(mGameData.mGameModel == GameModel.LevelBattle)
        PanelManager.instance.uiBattle.movngCtrl.SetActive(false);
        gameObject.SetActive(false);
        if (mGameData.currentPlusCount > 0)
        {
            GameController._instance.mapRoot.AddSmallBallInRound(mGameData.currentPlusCount);
        }
    }
    void OnGoHomeButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        GameController._instance.mapRoot._IsDie = false;
        GameController._instance.OpenUISettlement();
        if(mGameData.mGameModel == GameModel.LevelBattle)
        PanelManager.instance.uiBattle.movngCtrl.SetActive(false);
        // Judge(2) titles the dialog as the back-to-main confirmation. isResult is not set here,
        // so No behaves according to its last value.
        PanelManager.instance.uiSettlement.Judge(2);
        gameObject.SetActive(false);
    }
}
