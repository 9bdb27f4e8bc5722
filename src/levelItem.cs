/*
 * Shows one entry on the level-select map. It starts locked with its button disabled until
 * OpenLock enables it, and OnInit shows 0 to 3 earned stars. A click sets up a level battle: it
 * switches the mode, loads the level layout and resets score and stars. It then reads star
 * thresholds and the starting ball count from the level's battle data and fills the gun. Last, it
 * starts the analytics level event and shows the diamond.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SimpleJson;

public class levelItem : MonoBehaviour
{
    /// <summary>
    /// Static, so it holds the layout string of the last level loaded from any entry.
    /// </summary>
    public static string str = string.Empty;
    private int _LevelID;
    public int LevelID
    {
        get
        {
            return _LevelID;
        }
        set
        {
            _LevelID = value;
        }
    }
    public int count;
    public GameObject[] stars;
    private Button levelButton;
    private GameObject lockObj, unLockObj;
	// Use this for initialization
	void Awake ()
    {
        lockObj = transform.Find("BG/Lock").gameObject;
        unLockObj = transform.Find("BG/UnLock").gameObject;
        levelButton = transform.Find("BG").GetComponent<Button>();
        levelButton.onClick.AddListener(OnLevelButtonClick);
        // Clicks stay ignored until OpenLock re-enables the button.
        levelButton.enabled = false;
    }
	void Start ()
    {
	}

    public void OnInit(int starCount)
    {
        // Counts outside 0–3 leave the stars as they were. Counts 1 and 2 index stars[0] and
        // stars[2], so at least three entries are needed. Example: 2 turns all on, then turns the
        // third off.
        if (starCount == 0)
        {
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].SetActive(false);
            }
        }
        else if (starCount == 1)
        {
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].SetActive(false);
                stars[0].SetActive(true);
            }
        }
        else if (starCount == 2)
        {
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].SetActive(true);
                stars[2].SetActive(false);
            }
        }
        else if (starCount == 3)
        {
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].SetActive(true);
            }
        }
    }

    #region Open
    public void OpenLock()
    {
        levelButton = transform.Find("BG").GetComponent<Button>();
        levelButton.enabled = true;
        lockObj.SetActive(false);
        unLockObj.SetActive(true);
    }

    public bool IsUnLock()
    {
        // Unlock state is read from whether the UnLock object is active, which OpenLock sets.
        if (unLockObj.activeSelf)
            return true;
        else
            return false;
    }
    #endregion

    #region OnLevelButtonClickEvent
    void OnLevelButtonClick()
    {
        GameController._instance.mapRoot._IsDie = false;

        UnityAdsAndAdmob.ShowBanner();
        mGameData.mGameModel = GameModel.LevelBattle;
        GameController._instance.OpenUIBattle();
        mGameData.gainScore = 0;
        mGameData.currentLevel = LevelID;
        // The level key is "level" followed by the ID, for example "level5".
        str = GameController._instance.mapRoot.levelBuilder.GetLevelData("level" + LevelID);
        GameController._instance.mapRoot.levelBuilder.LoadLevelUsingStr(str);

        PanelManager.instance.uiBattle.ShowPreview();
        mGameData.CurrentScore = 0;
        mGameData.successStars = 0;

        GameController._instance.mapRoot.OnBattle();
        string battleStr = GameController._instance.mapRoot.levelBuilder.GetBattleData("level" + mGameData.currentLevel);
        JsonObject js = SimpleJson.SimpleJson.DeserializeObject(battleStr) as JsonObject;
        // If any star threshold is empty, the rest of the setup stops here. The ball list is not
        // filled, no analytics event is sent and the diamond is not shown.
        if (js.GetString("OneStart").Equals(string.Empty) ||
            js.GetString("TwoStart").Equals(string.Empty) ||
            js.GetString("ThreeStart").Equals(string.Empty))
        {
            Debug.LogError("关卡编辑器没有 记录星级信息");
            return;
        }

        mGameData.oneStar = int.Parse(js.GetString("OneStart"));
        mGameData.twoStar = int.Parse(js.GetString("TwoStart"));
        mGameData.threeStar = int.Parse(js.GetString("ThreeStart"));

        // A missing or empty ball count falls back to 60 balls.
        if (js.GetString("BallNumb") == null || js.GetString("BallNumb").Equals(string.Empty))
        {
            mGameData.initballNum = 60;
        }
        else
        {
            mGameData.initballNum = int.Parse(js.GetString("BallNumb"));
        }
        GameController._instance.mapRoot.shootGun.InitBallList(mGameData.initballNum);
        PanelManager.instance.uiBattle.ReStarScroll();
        // Reports a level start under a name such as "Level-5".
        Umeng.GA.StartLevel("Level-" + mGameData.currentLevel);

        GameController._instance.mapRoot.ShowDiamond();
    }
    #endregion
}
