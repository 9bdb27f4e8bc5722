/*
 * Two result panels built on BaseView: the loop panel only fills its title from the current
 * language table. The H-ball panel raises the best score if needed, saves, shows the score and
 * opens itself through the panel manager. Its home button closes panels, calls StartGame and sends
 * the map root to the level home.
 */
using UnityEngine.UI;

/// <summary>The loop mode's result panel.</summary>
public class UILoopResult : BaseView
{
    public Text titleText;

    public void ChangeLanguage()
    {
        // A key missing from the table makes the Dictionary indexer throw KeyNotFoundException.
        titleText.text = mGameData.currentLanguageDic["LoopResult"];
    }
}

/// <summary>The H-ball result panel: shown when an H map is cleared, with the score.</summary>
public class UIH_BattleResult : BaseView
{
    public Text titleText;
    public Text scoreText;
    public Text failText;
    public Button homeButton;

    void Awake()
    {
        homeButton.onClick.AddListener(OnHomeClick);
    }

    public void ShowResult()
    {
        if (mGameData.CurrentScore > mGameData.MaxScore) mGameData.MaxScore = mGameData.CurrentScore;
        DataManager.SavePlayerDataNormal();
        scoreText.text = mGameData.CurrentScore.ToString();
        GameController._instance.pm.OpenPanel(this);
    }

    void OnHomeClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        GameController._instance.pm.CloseSomePanel();
        GameController._instance.StartGame();
        GameController._instance.mapRoot.GoLevelHome();
    }

    public void ChangeLanguage()
    {
        titleText.text = mGameData.currentLanguageDic["H_BallResult"];
        failText.text = mGameData.currentLanguageDic["FailLose"];
    }
}
