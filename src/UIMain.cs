/*
 * Drives the main menu: it builds one level button per level, adjusts the grid and bottom bar for
 * a few screen types, and scrolls the level list toward the furthest unlocked level. Awake creates
 * the level items and hands them to DataManager. Start, a coroutine, finds child objects by path,
 * wires the buttons, shows gem and score totals and runs the daily sign-in check. It then waits
 * until the end of the frame before scrolling the list and applying the saved language. Sign-in
 * keeps its week position in mGameData.CurrentSignInTimes and the last claim day in
 * mGameData.SignInTimer, and the normal and ad-based claims both read and advance them.
 */
using DG.Tweening;
using SimpleJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIMain : BaseView
{
    /// <summary>
    /// One entry per level in creation order, so index i holds LevelID i + 1; the same list is also
    /// stored in DataManager._LevelItems.
    /// </summary>
    List<levelItem> _LevelItems;

    GameObject settingPanel;//设置面板
    Transform content;//关卡面板内容
    RectTransform RectContent;//关卡RT
    Scrollbar scorBar;//关卡面板滚动条
    GameObject levelItem;//关卡图标

    Button settingButton;//设置按钮
    Button colseButton;//关闭设置按钮
    Button musicButton;//音乐开关按钮
    Button signInButton;//登录奖励页开关按钮
    Button closeSignInButton;//登录奖励页关闭按钮
    Button CheckButton;//领取登录奖励按钮
    Button SignVedioButton;//观看广告登录奖励按钮
    Button h_BallPattern;//氢气球模式按钮
    Button LoopPatternButton;//无尽模式按钮
    Button bottomShopButton;//底部商店按钮
    Button bottomBallButton;//底部皮肤商店按钮
    Button languageButton;//语言按钮
    Button englishButton;//英语按钮
    Button chineseButton;//中文按钮
    public Button PurchserOut;
    Button NOADSLoginButton;//登录界面去广告
    Button NOADSSettingButton;//设置界面去广告

    Text levelText;
    Text starText;
    Text userDiamond;

    /// <summary>
    /// Filled in the Inspector; ChangeText writes indices 0 to 7 in a fixed key order, so the array
    /// needs at least eight Texts in that order.
    /// </summary>
    public Text[] needChangeLanguage;
    /// <summary>
    /// Index 0 is greyed after an ad bonus that follows a normal claim, and index 1 after a doubled
    /// ad claim; both are reset to full alpha when the sign-in panel opens on a claimable day.
    /// </summary>
    public Text[] signText;

    Transform musicOn;
    Transform musicOff;
    Transform signInPanel;
    /// <summary>
    /// One check marker per day of the week. Marker k - 1 lights for day k, so the claim code needs
    /// seven entries.
    /// </summary>
    public GameObject[] CheckArray;
    GameObject h_BallEffectObj;

    GameObject language;

    /// <summary>
    /// Guard used only inside OnMusicButtonClick so that at most one toggle branch runs per click;
    /// it is true again when the method returns.
    /// </summary>
    bool isPress = true;
    /// <summary>
    /// Reward icons indexed 0 to 4 by the sign-in tables, so at least five sprites are required.
    /// </summary>
    public Sprite[] ItemSprite;
    JsonObject Jdata;
    int TotalStar;

    /// <summary>
    /// True when today has no claim stamp; it is recomputed by OnCheckSign and ShowCheck and
    /// cleared after any claim that records the day.
    /// </summary>
    bool isCanAward;
    /// <summary>
    /// Set once a claim has recorded today in this view instance. It stops ShowSignPanel from
    /// rechecking and picks which ad branch runs.
    /// </summary>
    bool isSign;


    /// <summary>
    /// Screen class read in Awake; CaculateLevelItemListPos also uses it to choose a row width of 7
    /// on iPad and 5 otherwise.
    /// </summary>
    ResolutionType type;
    public Image singImage;
    /// <summary>
    /// Layout factor set in Awake: 1.1 for the iPhone X class and 1440x2560 screens, 1 for Android
    /// 1080x1920 and iPad.
    /// </summary>
    public float width = 1;

    /// <summary>
    /// InitLevel runs first so the level items exist before Start positions the list. The screen
    /// checks below are applied in order, so when several match, the last one wins. For example, an
    /// iPad-class screen ends with padding 0 and width 1, and an iPhone X-class screen that is also
    /// 1440x2560 keeps its moved bottom bar but ends with padding 0.
    /// </summary>
    private void Awake()
    {
        InitLevel();

        type = DeviceUtil.ScreenType();
        GridLayoutGroup grid = transform.Find("CenterContent/Scroll View/Viewport/Content").GetComponent<GridLayoutGroup>();
        if (type == ResolutionType.Screen_Large_IphoneX)
        {
            Transform bottomplane = transform.Find("BottonPlane");
            grid.padding.left = -45;
            bottomplane.localPosition = new Vector3(0, 140, 0);
            width = 1.1f;
        }
        if (Screen.width == 1440 && Screen.height == 2560)
        {
            grid.padding.left = 0;
            width = 1.1f;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Screen.width == 1080 && Screen.height == 1920)
            {
                grid.padding.left = -45;
                width = 1f;
            }
        }
        if (type == ResolutionType.Screen_Large_Ipad)
        {
            grid.padding.left = 0;
            width = 1f;
        }
    }

    /// <summary>
    /// Each Find path must exist; a missing child makes Find return null and the following
    /// GetComponent call throws, which stops the rest of Start.
    /// </summary>
    IEnumerator Start()
    {
        settingButton = transform.Find("TopPlane/BG/Setting").GetComponent<Button>();
        colseButton = transform.Find("SettingPlane/Close").GetComponent<Button>();
        settingPanel = transform.Find("SettingPlane").gameObject;
        language = transform.Find("LanguageSelect").gameObject;
        signInPanel = transform.Find("SignInPlane");
        starText = transform.Find("TopPlane/BG/TotalStar/Text").GetComponent<Text>();
        musicButton = transform.Find("SettingPlane/Music").GetComponent<Button>();
        englishButton = language.transform.Find("ENButton").GetComponent<Button>();
        chineseButton = language.transform.Find("CNButton").GetComponent<Button>();
        languageButton = transform.Find("SettingPlane/Language").GetComponent<Button>();
        signInButton = transform.Find("TopPlane/BG/LoginGifts").GetComponent<Button>();
        closeSignInButton = signInPanel.Find("CloseButton").GetComponent<Button>();
        CheckButton = signInPanel.transform.Find("BG/SignInButton").GetComponent<Button>();
        SignVedioButton = signInPanel.transform.Find("BG/VedioButton").GetComponent<Button>();
        h_BallPattern = transform.Find("BottonPlane/BG/H_BALL").GetComponent<Button>();
        LoopPatternButton = transform.Find("BottonPlane/BG/LOOP").GetComponent<Button>();
        bottomShopButton = transform.Find("BottonPlane/BG/Shop").GetComponent<Button>();
        bottomBallButton = transform.Find("BottonPlane/BG/BALL").GetComponent<Button>();
        NOADSLoginButton = transform.Find("SignInPlane/NOADSButton").GetComponent<Button>();
        NOADSSettingButton = transform.Find("SettingPlane/NOADSButton").GetComponent<Button>();
        musicOn = musicButton.transform.Find("MusicOn");
        musicOff = musicButton.transform.Find("MusicOFF");
        userDiamond = transform.Find("TopPlane/BG/Used/Text").GetComponent<Text>();
        h_BallEffectObj = transform.Find("BottonPlane/BG/H_BALL/H_Ball_glow").gameObject;

        settingButton.onClick.AddListener(OnSettingButtonClick);
        colseButton.onClick.AddListener(OnCloseButtonClick);
        musicButton.onClick.AddListener(OnMusicButtonClick);
        languageButton.onClick.AddListener(OnLanguageButtonClick);
        englishButton.onClick.AddListener(OnEnglishButtonClick);
        chineseButton.onClick.AddListener(OnChineseButtonClick);
        bottomBallButton.onClick.AddListener(OnBallButtonClick);
        bottomShopButton.onClick.AddListener(OnShopButtonClick);
        signInButton.onClick.AddListener(OnSignInButtonClick);
        closeSignInButton.onClick.AddListener(OnSignInPanelCloseClick);
        CheckButton.onClick.AddListener(OnCheckButtonClick);
        SignVedioButton.onClick.AddListener(OnSignVedioButtonClick);
        h_BallPattern.onClick.AddListener(OnH_BallPatternButtonClick);
        LoopPatternButton.onClick.AddListener(OnLoopPatternButtonClick);
        NOADSLoginButton.onClick.AddListener(OnNOADSButtonClick);
        NOADSSettingButton.onClick.AddListener(OnNOADSButtonClick);
        
        InitItemID();
        userDiamond.text = mGameData.CurrentGems.ToString();
        UpdateTotalStar();
        // Runs before InitLanguage, so a sign-in panel opened here briefly shows the texts from
        // before the saved language is applied.
        ShowSignPanel();

        language.SetActive(false);
        h_BallEffectObj.SetActive(false);

        // Waiting to the end of the frame means the scroll position and the language texts are
        // applied only after this frame's UI has been built.
        yield return new WaitForEndOfFrame();

        CaculateLevelItemListPos();
        PanelManager.instance.uIH_Battle.InitTime();


         ShowH_BallEffect();

        InitLanguage();

        // The restore button starts hidden. Its listener asks the purchaser to restore purchases
        // and, in the completion callback, applies the no-ads setting.
        PurchserOut.gameObject.SetActive(false);
        PurchserOut.onClick.AddListener(delegate
        {
            GameController._instance.purchaser.RestorePurchases(() =>
            {
                UnityAdsAndAdmob.NoADSSeting();
            });
        });

    }

    void Update()
    {

    }

    /// <summary>
    /// Shared by the no-ads buttons on the sign-in and settings panels.
    /// </summary>
    void OnNOADSButtonClick()
    {
        UnityAdsAndAdmob.NoAdsForPanel();
    }

    void InitLevel()
    {
        // Loads the level button prefab, instantiates one button per entry of
        // levelBuilder.levelCount and titles each with its 1-based level number.
        _LevelItems = new List<levelItem>();
        //关卡item预设obj
        levelItem = Resources.Load<GameObject>("Prefab/UI/LevelItems");
        //关卡面板item实例化父物体
        content = transform.Find("CenterContent/Scroll View/Viewport/Content");
        //关卡滚动条
        scorBar = transform.Find("CenterContent/Scrollbar").GetComponent<Scrollbar>();
        //关卡面板滚动器RT
        RectContent = content.GetComponent<RectTransform>();

        for (int i = 0; i < GameController._instance.mapRoot.levelBuilder.levelCount.Length; i++)
        {
            GameObject go = Instantiate(levelItem, Vector2.zero, Quaternion.identity) as GameObject;
            levelItem item = go.GetComponent<levelItem>();
            levelText = item.transform.Find("BG/UnLock/Title").GetComponent<Text>();
            levelText.text = (i + 1).ToString();
            // SetParent keeps world scale by default, so local scale is set back to one after
            // parenting to keep every button the same size inside the grid.
            go.transform.SetParent(content);
            go.transform.localScale = Vector3.one;
            item.LevelID = i + 1;
            //存储每个关卡的脚本，用于判断该关卡是否是当前关卡并高亮显示
            _LevelItems.Add(item);
        }


        // The list is assigned to DataManager before LoadLevelStarInfo is called.
        DataManager._LevelItems = _LevelItems;
        DataManager.LoadLevelStarInfo();
    }

    /// <summary>
    /// 计算关卡面板滚动位置《多于10关后，每解锁5关，滚动一次》
    /// </summary>
    public void CaculateLevelItemListPos()
    {
        // Finds the highest index whose item reports IsUnLock, or 0 if none does. Up to index 10
        // the scrollbar is set to 1. Past that, the content moves 276 units for each full row of 5
        // (7 on iPad), minus one row. Example on a phone with index 23: 23 % 5 = 3, (23 - 3) / 5 =
        // 4, minus 1 gives 3, so posY = 828. On an iPad with index 23: 23 % 7 = 2, 21 / 7 = 3,
        // minus 1 gives 2, so posY = 552. UpdateTotalStar also calls this method, so the list is
        // repositioned after every reward claim.
        int closeIndex = 0;
        float posY = 0;
        for (int i = 0; i < _LevelItems.Count; i++)
        {
            if (_LevelItems[i].IsUnLock())
            {
                closeIndex = i;
            }
        }

        if (closeIndex <= 10)
        {
            scorBar.value = 1f;
        }
        else
        { 
            // The remainder is subtracted first so the division below is exact and counts only
            // completed rows.
            int isOverFive = (type == ResolutionType.Screen_Large_Ipad) ? closeIndex % 7 : closeIndex % 5;
            int validIndex = ((type == ResolutionType.Screen_Large_Ipad) ? (closeIndex - isOverFive) / 7 : (closeIndex - isOverFive) / 5) - 1;
            posY = 276 * (validIndex);


            content.localPosition = new Vector3(0, posY, 0);
        }
    }

    void InitItemID()
    {
        for (int i = 0; i < content.childCount; i++)
        {
            levelItem item = content.GetChild(i).GetComponent<levelItem>();
        }
    }

    /// <summary>
    /// Starts endless mode. It tints the queue and the camera background, switches the game model,
    /// opens the loop battle panel, loads 60 balls, zeroes the score fields, builds the loop map
    /// and restarts the panel's scroll.
    /// </summary>
    void OnLoopPatternButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        GameController._instance.mapRoot.QueueObj.GetComponent<MeshRenderer>().material.color = HexColor.HexToColor("0B2F49FF");
        Camera.main.backgroundColor = HexColor.HexToColor("153D5AFF");
        mGameData.mGameModel = GameModel.C_Battle;
        GameController._instance.OpenUILoopBattle();
        PanelManager.instance.uILoopBattle.ShowPreview();
        GameController._instance.mapRoot.shootGun.InitBallList(60);
        mGameData.gainScore = 0;
        mGameData.CurrentScore = 0;
        mGameData.successStars = 0;
        GameController._instance.mapRoot.initLoopModel();
        PanelManager.instance.uILoopBattle.ReStarScroll();
    }

    /// <summary>
    /// Starts hydrogen-ball mode with the same colours, ball count and score reset as endless mode.
    /// It then loads a random map, its star thresholds and gifts, and shows the map's diamonds.
    /// </summary>
    void OnH_BallPatternButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        GameController._instance.mapRoot.QueueObj.GetComponent<MeshRenderer>().material.color = HexColor.HexToColor("0B2F49FF");
        Camera.main.backgroundColor = HexColor.HexToColor("153D5AFF");
        mGameData.mGameModel = GameModel.H_Battle;
        GameController._instance.OpenUIH_Battle();
        PanelManager.instance.uIH_Battle.ShowPreview();
        GameController._instance.mapRoot.shootGun.InitBallList(60);
        mGameData.gainScore = 0;
        mGameData.CurrentScore = 0;
        mGameData.successStars = 0;

        ShowH_Ball();
        PanelManager.instance.uIH_Battle.ShowH_BattleGift();
        GameController._instance.mapRoot.ShowDiamond();

    }

    public void ShowH_Ball()
    {
        // Random.Range with integers excludes the upper bound, so iD runs from 1 to
        // H_BattleCount.Length. With 12 entries the keys run from Map_1 to Map_12. The same key
        // then selects both the level layout and its gift data.
        int iD = UnityEngine.Random.Range(1, GameController._instance.mapRoot.levelBuilder.H_BattleCount.Length + 1);
        string str = GameController._instance.mapRoot.levelBuilder.GetH_BallData("Map_" + iD);
        GameController._instance.mapRoot.levelBuilder.LoadLevelUsingStr(str);//加载场景      
        GameController._instance.mapRoot.OnBattle();

        string gift = GameController._instance.mapRoot.levelBuilder.GetH_BattleGiftData("Map_" + iD);
        JsonObject jdata = SimpleJson.SimpleJson.DeserializeObject(gift) as JsonObject;

        // If any star threshold is missing, the method logs an error and returns. The map is
        // already loaded, but the oneStar, twoStar and threeStar values from the previous map stay
        // in place. A non-numeric value makes int.Parse throw.
        if (jdata.GetString("OneStart").Equals(string.Empty) || jdata.GetString("TwoStart").Equals(string.Empty) || jdata.GetString("ThreeStart").Equals(string.Empty))
        {
            Debug.LogError("关卡编辑器没有 记录星级信息");
            return;
        }
        mGameData.oneStar = int.Parse(jdata.GetString("OneStart"));
        mGameData.twoStar = int.Parse(jdata.GetString("TwoStart"));
        mGameData.threeStar = int.Parse(jdata.GetString("ThreeStart"));

    }



    void OnSettingButtonClick()
    {
        // Opening and closing the settings panel only toggles it; language and no-ads actions are
        // handled by their own callbacks.
        SoundManager.Instance.PlaySoundAudio("Click");
        settingPanel.SetActive(true);
    }

    void OnCloseButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        settingPanel.SetActive(false);
    }

    /// <summary>
    /// 音乐开关按钮回调
    /// </summary>
    void OnMusicButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        // The branch that runs clears isPress, so the second test fails in the same click even if
        // the call just made changes isStop. The on/off icons follow the branch that ran.
        if (isPress && !SoundManager.Instance.isStop)//开->关
        {
            isPress = false;
            musicOn.gameObject.SetActive(false);
            musicOff.gameObject.SetActive(true);
            SoundManager.Instance.StopSoundAudio();
        }
        if (isPress && SoundManager.Instance.isStop)//关->开
        {
            isPress = false;
            musicOn.gameObject.SetActive(true);
            musicOff.gameObject.SetActive(false);
            SoundManager.Instance.OpenSoundAudio();
        }
        isPress = true;
    }

    /// <summary>
    /// 语言按钮回调
    /// </summary>
    void OnLanguageButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        language.SetActive(true);
    }

    /// <summary>
    /// 英文回调
    /// </summary>
    void OnEnglishButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        // Saves the choice under the PlayerPrefs key "language", which InitLanguage reads back on
        // the next start, then swaps the active dictionary, refreshes all texts and closes both
        // panels.
        mGameData.language = "EN";
        PlayerPrefs.SetString("language", mGameData.language);
        mGameData.currentLanguageDic = mGameData.languagesENDic;
        ChangeText();
        language.SetActive(false);
        settingPanel.SetActive(false);
    }

    /// <summary>
    /// 中文回调
    /// </summary>
    void OnChineseButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        // Mirror of the English callback with "CN" and the Chinese dictionary.
        mGameData.language = "CN";
        PlayerPrefs.SetString("language", mGameData.language);
        mGameData.currentLanguageDic = mGameData.languagesCNDic;
        ChangeText();
        language.SetActive(false);
        settingPanel.SetActive(false);
    }

    /// <summary>
    /// 改变主界面语言
    /// </summary>
    void ChangeText()
    {
        // Updates this view's eight texts from the active dictionary, then asks each listed panel
        // from PanelManager to refresh its own texts, so those panels must already be registered.
        needChangeLanguage[0].text = mGameData.currentLanguageDic["Language"];
        needChangeLanguage[1].text = mGameData.currentLanguageDic["SignName"];
        needChangeLanguage[2].text = mGameData.currentLanguageDic["SignIn"];
        needChangeLanguage[3].text = mGameData.currentLanguageDic["Double"];
        needChangeLanguage[4].text = mGameData.currentLanguageDic["Shop"];
        needChangeLanguage[5].text = mGameData.currentLanguageDic["Ball"];
        needChangeLanguage[6].text = mGameData.currentLanguageDic["Infinity"];
        needChangeLanguage[7].text = mGameData.currentLanguageDic["Treasure"];
        PanelManager.instance.uiBattle.ChangeLanguage();
        PanelManager.instance.uiSettlement.ChangeLanguage();
        PanelManager.instance.uILoopResult.ChangeLanguage();
        PanelManager.instance.uIH_BattleResult.ChangeLanguage();
        PanelManager.instance.uIH_Battle.ChangeLanguage();
        PanelManager.instance.uILoopBattle.ChangeLanguage();
        PanelManager.instance.uIShopPanel.ChangeLanguage();

    }
    /// <summary>
    /// 初始化语言包
    /// </summary>
    void InitLanguage()
    {
        // PlayerPrefs.GetString returns an empty string for a missing key, so a first run falls to
        // the else branch, which saves "EN". A stored value other than "EN" or "CN" leaves the
        // dictionary as it was, but ChangeText still runs with it.
        if (PlayerPrefs.GetString("language") != null && !PlayerPrefs.GetString("language").Equals(string.Empty))
        {
            mGameData.language = PlayerPrefs.GetString("language");
            if (mGameData.language.Equals("EN"))
                mGameData.currentLanguageDic = mGameData.languagesENDic;
            else if (mGameData.language.Equals("CN"))
                mGameData.currentLanguageDic = mGameData.languagesCNDic;
            ChangeText();
        }
        else
        {
            mGameData.language = "EN";
            PlayerPrefs.SetString("language", mGameData.language);
            mGameData.currentLanguageDic = mGameData.languagesENDic;
            ChangeText();
        }
    }

    /// <summary>
    /// Both bottom buttons open the same shop view. Argument 0 selects the page shown by this
    /// button and 1 the page for the ball button, which also initialises its skin list.
    /// </summary>
    void OnShopButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        GameController._instance.OpenUIShop();
        PanelManager.instance.uIShopPanel.ShowShopOrBallPanel(0);
    }

    void OnBallButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        GameController._instance.OpenUIShop();
        PanelManager.instance.uIShopPanel.ShowShopOrBallPanel(1);
        PanelManager.instance.uIShopPanel.InitShopHoodle();
    }

    #region 签到面板 逻辑
    /// <summary>
    /// Refreshes isCanAward, then makes both claim buttons and their art fully active when a claim
    /// is possible, or greyed at half alpha otherwise. The panel is shown either way.
    /// </summary>
    void OnSignInButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");

        OnCheckSign();
        if (isCanAward)
        {
            CheckButton.interactable = true;
            SignVedioButton.interactable = true;
            singImage.color = new Color(1, 1, 1, 1);
            signText[0].color = new Color(1, 1, 1, 1);
            signText[1].color = new Color(1, 1, 1, 1);
        }
        else
        {
            CheckButton.interactable = false;
            SignVedioButton.interactable = false;
            singImage.color = new Color(1, 1, 1, 0.5f);
            signText[0].color = new Color(1, 1, 1, 0.5f);
            signText[1].color = new Color(1, 1, 1, 0.5f);
        }
        signInPanel.gameObject.SetActive(true);
    }

    void OnSignInPanelCloseClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        signInPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// 点击领取签到奖励
    /// </summary>
    void OnCheckButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        // The counter runs from 0 to 7, so both 0 (fresh data) and 7 (a finished week) pay the
        // case 0 reward of 50 gems. Any counter k pays case k % 7, and each case adds to the
        // player's totals and opens a reward tip with matching icons and counts.
        switch (mGameData.CurrentSignInTimes % 7)
        {
            case 0: mGameData.CurrentGems +=50; OnInOneSingTips(1,ItemSprite[0],50); break;
            case 1: DataManager.AddPropNum(0, 1); OnInOneSingTips(1, ItemSprite[1],1); break;
            case 2: DataManager.AddPropNum(3, 2); OnInOneSingTips(1,ItemSprite[4],2); break;
            case 3: mGameData.CurrentGems += 250; OnInOneSingTips(1, ItemSprite[0], 250); break;
            case 4: DataManager.AddPropNum(1,3);OnInOneSingTips(1,ItemSprite[3],3); break;
            case 5: mGameData.CurrentGems += 350; OnInOneSingTips(1, ItemSprite[0], 350); break;
            case 6: 
                mGameData.CurrentGems += 400;DataManager.AddPropNum(0, 1); DataManager.AddPropNum(2, 1);
                OnInThreeSingTips(3,ItemSprite[0],ItemSprite[1],ItemSprite[2],400,1,1);
                break;
        }
        UpdateTotalStar();
        isSign = true;
        // The stored stamp is the date as yyyyMMdd; OnCheckSign, ShowCheck and CheckVedio use the
        // same form, so all of them must change together.
        mGameData.SignInTimer = DateTime.Now.ToString("yyyyMMdd");
        // CurrentSignInTimes counts the days claimed this week; at 7 the week is over, so the claim
        // pays day 1 (case 0 above) and the counter wraps to 1: the day-1 check lights and the next
        // claim pays the case 1 reward.
        if (mGameData.CurrentSignInTimes == 7)
        {
            mGameData.CurrentSignInTimes = 1;
        }
        else
        {
            mGameData.CurrentSignInTimes++;
        }
        isCanAward = false;
        // After the update the counter is between 1 and 7, so the lit marker index is between 0
        // and 6.
        CheckArray[mGameData.CurrentSignInTimes - 1].SetActive(true);
        CheckButton.interactable = false;
        // Persists the new gems, props, stamp and counter right after the claim.
        DataManager.SavePlayerDataNormal();
        
    }


    /// <summary>
    /// These helpers pack their sprite and amount arguments into parallel arrays for
    /// OpenUIAwardTip. Callers in this view pass a count equal to the number of items.
    /// </summary>
    public void OnInOneSingTips(int count,Sprite ItemSprite,int ItemNum)
    {
        Sprite[] sprites = new Sprite[] { ItemSprite };
        int[] ints = new int[] { ItemNum };
        GameController._instance.OpenUIAwardTip(count, sprites, ints);
    }
    public void OnInTwoSingTips(int count, Sprite ItemSprite, Sprite ItemSprite2, int ItemNum, int ItemNum2)
    {
        Sprite[] sprites = new Sprite[] { ItemSprite, ItemSprite2 };
        int[] ints = new int[] { ItemNum, ItemNum2 };
        GameController._instance.OpenUIAwardTip(count, sprites, ints);
    }
    public void OnInThreeSingTips(int count, Sprite ItemSprite, Sprite ItemSprite2, Sprite ItemSprite3, int ItemNum, int ItemNum2,int ItemNum3)
    {
        Sprite[] sprites = new Sprite[] { ItemSprite, ItemSprite2, ItemSprite3 };
        int[] ints = new int[] { ItemNum, ItemNum2, ItemNum3 };
        GameController._instance.OpenUIAwardTip(count, sprites, ints);
    }

    /// <summary>
    /// 判断是否能领取奖励按钮
    /// </summary>
    void OnCheckSign()
    {
        // A null or empty stamp means no claim was ever made, so claiming is allowed. Otherwise,
        // any stamp other than today's string allows a claim, including a stamp that is later than
        // today.
        if (!string.IsNullOrEmpty(mGameData.SignInTimer))
        {
            if (mGameData.SignInTimer == DateTime.Now.ToString("yyyyMMdd"))
            {
                isCanAward = false;
            }
            else
            {
                isCanAward = true;
            }
        }
        else
        {
            isCanAward = true;
        }
    }

    /// <summary>
    /// 显得是否已领取或者可领取状态
    /// </summary>
    void ShowCheck()
    {
        // A nonzero counter lights the first CurrentSignInTimes markers. A zero counter opens the
        // panel and clears every marker.
        if (mGameData.CurrentSignInTimes != 0)
        {
            for (int i = 0; i < mGameData.CurrentSignInTimes; i++)
            {
                CheckArray[i].SetActive(true);
            }
        }
        else
        {
            OnSignInButtonClick();
            for (int i = 0; i < CheckArray.Length; i++)
            {
                CheckArray[i].SetActive(false);
            }
        }

        // Same date stamp as in OnCheckButtonClick; a match means today is already claimed.
        if (mGameData.SignInTimer == DateTime.Now.ToString("yyyyMMdd"))
        {
            // Today's claim is already recorded, so the panel stays as it is.
            isCanAward = false;
        }
        else
        {
            // Opens the panel for today's claim. A counter of 7 means last week was completed, so
            // all markers are cleared; the counter itself wraps to 1 only when the claim is made.
            OnSignInButtonClick();
            isCanAward = true;
            if (mGameData.CurrentSignInTimes == 7)
            {
                for (int i = 0; i < CheckArray.Length; i++)
                {
                    CheckArray[i].SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 登录一次奖励面板
    /// </summary>
    public void ShowSignPanel()
    {
        // Both branches call ShowCheck, so it runs whenever isSign is false, whatever the value of
        // mGameData.first.
        if (!isSign)
        {
            if (!mGameData.first)
            {
                ShowCheck();
            }
            else if (mGameData.first)
            {
                ShowCheck();
            }
        }
    }

    /// <summary>
    /// 观看广告
    /// </summary>
    void OnSignVedioButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");

        // The counter is read at click time, so the callback pays for the day that was current
        // when the ad started. Only state 1 grants anything; any other state leaves everything
        // unchanged.
        int signInTimes = mGameData.CurrentSignInTimes;
        UnityAdsAndAdmob._ins.ShowRewardVedio((state) =>
        {
            if (state == 1)
            {
                if (isSign)
                {
                    // When the normal claim has already run, CurrentSignInTimes was advanced, so
                    // signInTimes - 1 is the day just claimed and multiple 1 pays it once more,
                    // giving the doubled total; example: after claiming day 4 (case 3, 250 gems)
                    // signInTimes is 4 and the ad adds another 250.
                    CheckVedio(signInTimes - 1,1);
                    signText[0].color = new Color(1, 1, 1, 0.5f);
                    SignVedioButton.interactable = false;
                    singImage.color = new Color(1, 1, 1, 0.5f);
                }
                else
                {
                    // Without a prior claim, signInTimes is the unclaimed day and multiple 2 pays
                    // twice the amount in one go and then advances the counter inside CheckVedio.
                    CheckVedio(signInTimes,2);
                    CheckButton.interactable = false;
                    SignVedioButton.interactable = false;
                    singImage.color = new Color(1, 1, 1, 0.5f);
                    signText[1].color = new Color(1, 1, 1, 0.5f);
                }
                // Saves after either ad branch so the bonus and any advanced counter persist.
                DataManager.SavePlayerDataNormal();
            }
        });
    }

    void CheckVedio(int signInTimes,int multiple)
    {
        // Uses the same day selection as the normal claim: signInTimes % 7. Example: a doubled
        // claim at counter 5 hits case 5 and adds 700 gems.
        switch (signInTimes % 7)
        {
            // multiple scales every amount: 1 is the extra half after a normal claim, 2 is a full
            // doubled claim; amounts must match the case table in OnCheckButtonClick or the two
            // paths pay differently.
            case 0: mGameData.CurrentGems += 50*multiple; OnInOneSingTips(1, ItemSprite[0], 50*multiple); break;
            case 1: DataManager.AddPropNum(0, multiple);OnInOneSingTips(1, ItemSprite[1], multiple); break;
            case 2: DataManager.AddPropNum(3, 2 * multiple); OnInOneSingTips(1, ItemSprite[4], 2*multiple); break;
            case 3: mGameData.CurrentGems += 250*multiple; OnInOneSingTips(1, ItemSprite[0], 250*multiple); break;
            case 4: DataManager.AddPropNum(1, 3 * multiple);OnInOneSingTips(1, ItemSprite[3], 3*multiple); break;
            case 5: mGameData.CurrentGems += 350*multiple;OnInOneSingTips(1, ItemSprite[0], 350*multiple); break;
            case 6:
                mGameData.CurrentGems += 400 * multiple; DataManager.AddPropNum(0, multiple); DataManager.AddPropNum(2, multiple);
                OnInThreeSingTips(3, ItemSprite[0], ItemSprite[1], ItemSprite[2], 400 * multiple, multiple, multiple);
                break;
        }
        UpdateTotalStar();
        // Only the doubled claim stands in for the normal one, so only it records the day and
        // advances the counter; multiple 1 leaves sign-in state untouched.
        if (multiple == 2)
        {
            isSign = true;
            mGameData.SignInTimer = DateTime.Now.ToString("yyyyMMdd");
            if (mGameData.CurrentSignInTimes == 7)
            {
                mGameData.CurrentSignInTimes = 1;
            }
            else
            {
                mGameData.CurrentSignInTimes++;
            }
            isCanAward = false;
            // Same marker rule as the normal claim: the updated counter, from 1 to 7, lights
            // marker counter - 1.
            CheckArray[mGameData.CurrentSignInTimes - 1].SetActive(true);
        }
    }
    #endregion

    /// <summary>
    /// The star label shows mGameData.TotalScore and the gem label shows CurrentGems. The level
    /// list is then repositioned, so any call here can move the scroll.
    /// </summary>
    public void UpdateTotalStar()
    {
        starText.text = mGameData.TotalScore.ToString();
        userDiamond.text = mGameData.CurrentGems.ToString();
        CaculateLevelItemListPos();
    }

    public void ShowH_BallEffect()
    {
        // Only when mGameData.first is false: the glow shows while isAward is false and hides once
        // it is true. Otherwise the glow keeps the inactive state set in Start.
        if (!mGameData.first)
        { 
          if(mGameData.isAward)
            {
                h_BallEffectObj.SetActive(false);
            }
            else
            {
                h_BallEffectObj.SetActive(true);
            }
        }

    }
}
