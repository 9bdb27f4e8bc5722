/*
 * Wires the preview OK and pause buttons, and redraws the score and stars every frame from the
 * shared game data. ShowPreview clears OnBattle until OK sets it again. Pause also freezes time
 * with a timeScale of zero and opens the setting panel; MapRoot.OnBattle sets the timeScale back
 * to one. Subclasses extend Awake, Update and ChangeLanguage.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level battle panel: the ball count at the drop point, the score, the star progress, the
/// preview that starts play on OK, and the pause button.
/// </summary>
public class UIBattle : BaseView
{
    public GameObject movngCtrl;
    public GameObject preview;
    public Button previewOKButton;
    public Button pauseButton;
    public Text ballCountText;
    public Text scoreText;
    public Image starProgress;
    public GameObject[] stars;
    public Text[] needChangeLanguage;

    protected virtual void Awake()
    {
        previewOKButton.onClick.AddListener(OnPreviewOKClick);
        pauseButton.onClick.AddListener(OnPauseClick);
    }

    protected virtual void Update()
    {
        scoreText.text = mGameData.CurrentScore.ToString();
        // threeStar is the divisor, so a value of zero or less skips the progress and stars.
        if (mGameData.threeStar > 0)
        {
            // A score of 150 with threeStar 300 fills half the bar; any score of 300 or more
            // clamps it to full.
            starProgress.fillAmount = Mathf.Clamp((float)mGameData.CurrentScore / mGameData.threeStar, 0f, 1f);
            int[] needs = { mGameData.oneStar, mGameData.twoStar, mGameData.threeStar };
            // Star i lights once the score reaches threshold i, so stars must not hold more than
            // the three thresholds.
            for (int i = 0; i < stars.Length; i++) stars[i].SetActive(mGameData.CurrentScore >= needs[i]);
        }
    }

    public void ShowPreview()
    {
        mGameData.OnBattle = false;
        preview.SetActive(true);
        movngCtrl.SetActive(true);
    }

    void OnPreviewOKClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        preview.SetActive(false);
        mGameData.OnBattle = true;
    }

    void OnPauseClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        mGameData.OnBattle = false;
        Time.timeScale = 0f;
        GameController._instance.OpenUISetting();
    }

    public void ShowBallCount(Vector2 point, int count, bool show)
    {
        ballCountText.gameObject.SetActive(show);
        ballCountText.text = "x" + count;
        // Places the label 0.4 world units below the given point, under the balls waiting there.
        ballCountText.transform.position = new Vector3(point.x, point.y - 0.4f, 0f);
    }

    public void ReSetScore()
    {
        scoreText.text = "0";
        starProgress.fillAmount = 0f;
    }

    public void ReStarScroll()
    {
        starProgress.fillAmount = 0f;
        for (int i = 0; i < stars.Length; i++) stars[i].SetActive(false);
    }

    public void Remove()
    {
        ballCountText.gameObject.SetActive(false);
        movngCtrl.SetActive(false);
        preview.SetActive(false);
    }

    public virtual void ChangeLanguage()
    {
        // Slots 0 to 5 are shared by every battle panel; the subclasses fill their own slots from
        // 6 on.
        needChangeLanguage[0].text = mGameData.currentLanguageDic["Preview"];
        needChangeLanguage[1].text = mGameData.currentLanguageDic["PreviewOK"];
        needChangeLanguage[2].text = mGameData.currentLanguageDic["Prop"];
        needChangeLanguage[3].text = mGameData.currentLanguageDic["SlideTip"];
        needChangeLanguage[4].text = mGameData.currentLanguageDic["AimTip"];
        needChangeLanguage[5].text = mGameData.currentLanguageDic["PropTip"];
    }
}
