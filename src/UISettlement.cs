/*
 * End-of-round panel covering four flows: a revive offer with a ten-second countdown, the success
 * plane with animated stars and a star-reward slider, the fail plane, and a yes/no dialog
 * confirming restart or going home. Judge stores the choice in the static currentDown (1 restart,
 * 2 home), which OnSureButtonClick then acts on. isResult records whether the dialog was opened
 * from a result plane, and that decides what No does. JudgeStar, which saves the star count, and
 * GameResult, which animates it, both compare CurrentScore against the level's oneStar, twoStar
 * and threeStar thresholds. Most actions go through the GameController singleton, its panel
 * manager and mapRoot.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using DG.Tweening;
using SimpleJson;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.UI;

public class UISettlement : BaseView {
    Image remainImage;
    public Sprite addBallImage;
    public Sprite diamond;
    public GameObject[] star;
    GameObject rebornObj;
    Button sureButton; //Yes
    Button cancelButton;  //No
    Button nextLevelButton;  //Success
    Button backDialogToMainButton; //Fail
    Button againButton;  //Reset fail
    Button closeButton;   //Success
    Button continueButton;  //continue fail
    Button rejectButton;  //reject fail
    Button failVedioButton;  //failplane vedio
    Button successVedioButton;  //success vedio

    Text titleText;
    TextMesh squareText;
    Text successlevelTitle;
    Text faillevelTitle;
    public Text[] needChangeLanguage;
    GameObject dialog;
    GameObject successPanel;
    GameObject failPanel;
    bool isSuccess;
    public bool isBack = false;
    Button NOADSButton;
    string str = string.Empty;
    GameObject starController;
    Slider starSlider;
    Image star1;
    Image star2;
    Text totalStar;
    /// <summary>
    /// Choice recorded by Judge: 1 means restart and 2 means go home; any other value makes
    /// OnSureButtonClick do nothing. Being static, it is shared by every instance of this class.
    /// </summary>
    static int currentDown;
    /// <summary>
    /// Seconds left on the revive countdown. Update divides it by 10 to drive
    /// remainImage.fillAmount, so 10 gives a full ring and 5 gives half.
    /// </summary>
    private float count = 10;

    /// <summary>
    /// True when the dialog was opened from the success or fail plane. In that case No only hides
    /// the dialog; otherwise No returns to the settings panel.
    /// </summary>
    public bool isResult;
    /// <summary>
    /// Set while a revive video is requested, which stops Update from running the countdown.
    /// </summary>
    private bool isshowad = false;

    /// <summary>
    /// Set when the revive is rejected, so ShowFailPlane skips the loss sound that ShowRebornPanel
    /// already played.
    /// </summary>
    public bool isReborn;




    /// <summary>
    /// Looks up the fixed child paths and wires the buttons. dialog and successPanel are fetched
    /// later, in Judge and the Show methods. remainImage starts at 0 so Update's countdown stays
    /// idle until ShowRebornPanel fills it.
    /// </summary>
    void Awake()
    {
        sureButton = transform.Find("dialog/BG/Sure").GetComponent<Button>();
        cancelButton = transform.Find("dialog/BG/Cancel").GetComponent<Button>();
        failPanel = transform.Find("FailPlane").gameObject;
        closeButton = transform.Find("SuccessPlane/Home").GetComponent<Button>();
        rebornObj = transform.Find("Reborn").gameObject;
        continueButton = rebornObj.transform.Find("BG/ContinueButton").GetComponent<Button>();
        rejectButton = rebornObj.transform.Find("BG/RejectButton").GetComponent<Button>();
        failVedioButton = failPanel.transform.Find("ViedioPBall").GetComponent<Button>();
        successVedioButton = transform.Find("SuccessPlane/ViedioPBall").GetComponent<Button>();
        NOADSButton = transform.Find("NOADSButton").GetComponent<Button>();
        remainImage = continueButton.transform.Find("Remain").GetComponent<Image>();

        starController = transform.Find("StarController").gameObject;
        starSlider = starController.transform.Find("Slider").GetComponent<Slider>();
        star1 = starSlider.transform.Find("Background/Image1").GetComponent<Image>();
        star2 = starSlider.transform.Find("Background/Image2").GetComponent<Image>();
        totalStar = starController.transform.Find("StarBG/TotalStar").GetComponent<Text>();

        sureButton.onClick.AddListener(OnSureButtonClick);
        cancelButton.onClick.AddListener(OnCancelButtonClick);
        closeButton.onClick.AddListener(OnCloseButtonClick);
        continueButton.onClick.AddListener(OnContinueButtonClick);
        rejectButton.onClick.AddListener(OnRejectButtonClick);
        failVedioButton.onClick.AddListener(OnVedioButtonClick);
        successVedioButton.onClick.AddListener(OnVedioButtonClick);
        NOADSButton.onClick.AddListener(OnNOADSButtonClick);
        remainImage.fillAmount = 0;
    }

    private void OnNOADSButtonClick()
    {
        UnityAdsAndAdmob.NoAdsForPanel();
    }

    /// <summary>
    /// Same reward flow as the pause menu: only result 1 adds five balls, shows the award tip and
    /// resets award tracking to the current level.
    /// </summary>
    void OnVedioButtonClick()
    {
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

    /// <summary>
    /// Confirms the choice stored by Judge. For restart (1) it clears the scores and stars, resets
    /// the map, pops the current panel twice and rebuilds the battle view for the current mode. For
    /// home (2) it plays a click and calls GoHome.
    /// </summary>
    void OnSureButtonClick()
    {
        faillevelTitle = transform.Find("FailPlane/LevelTitle").GetComponent<Text>();
        Time.timeScale = 1f;
        // isResult is cleared so the next dialog opened by the settings path behaves as a plain
        // confirmation.
        isResult = false;
        if (currentDown == 1)
        {

            mGameData.CurrentScore = 0;
            mGameData.gainScore = 0;
            mGameData.successStars = 0;
            GameController._instance.mapRoot.ResetMapObj();
            if (mGameData.mGameModel == GameModel.LevelBattle)
            {
                GameController._instance.pm.CloseCurrentPanel();
                GameController._instance.pm.CloseCurrentPanel();
                // ShowSquare restores every collider before the fail plane is hidden and the
                // battle panel reopened. The ball count then shows the gun's current ballNum.
                ShowSquare();
                HideFail();
                GameController._instance.OpenUIBattle();
                PanelManager.instance.uiBattle.ShowPreview();
                PanelManager.instance.uiBattle.ShowBallCount(mGameData.dropPoint, GameController._instance.mapRoot.shootGun.ballNum,true);
                GameController._instance.mapRoot.HideAnim();
                PanelManager.instance.uiBattle.ReSetScore();
                PanelManager.instance.uiBattle.ReStarScroll();
                GameController._instance.mapRoot.ShowDiamond();

            }
            else if (mGameData.mGameModel == GameModel.H_Battle)
            {
                GameController._instance.pm.CloseCurrentPanel();
                GameController._instance.pm.CloseCurrentPanel();
                // In H mode the map returns to level home before the H battle panel is rebuilt,
                // and the main panel's H ball display is refreshed.
                GameController._instance.mapRoot.GoLevelHome();      
                GameController._instance.OpenUIH_Battle();
                PanelManager.instance.uIH_Battle.ShowPreview();
                PanelManager.instance.uIH_Battle.ShowBallCount(mGameData.dropPoint, GameController._instance.mapRoot.shootGun.ballNum, true);
                PanelManager.instance.uIH_Battle.ReSetScore();
                PanelManager.instance.uIH_Battle.ShowH_BattleGift();
                PanelManager.instance.uiMain.ShowH_Ball();
                GameController._instance.mapRoot.ShowDiamond();
            }
            else if (mGameData.mGameModel == GameModel.C_Battle)
            {
                GameController._instance.pm.CloseCurrentPanel();
                GameController._instance.pm.CloseCurrentPanel();
                GameController._instance.OpenUILoopBattle();

                // Loop mode reopens its panel first, then resets the map and reinitialises the
                // loop model.
                GameController._instance.mapRoot.GoLevelHome();
                PanelManager.instance.uILoopBattle.ShowPreview();
                PanelManager.instance.uILoopBattle.ShowBallCount(mGameData.dropPoint, GameController._instance.mapRoot.shootGun.ballNum, true);
                PanelManager.instance.uILoopBattle.ReSetScore();
                PanelManager.instance.uILoopBattle.ReStarScroll();
                GameController._instance.mapRoot.initLoopModel();
            }

            // All three modes share this reset of the shooting origin to (0, -4) and of the gun's
            // press flag, followed by an analytics event tagged with the level number.
            mGameData.Origin = new Vector2(0f, -4f);
            GameController._instance.mapRoot.shootGun.isUpPress = false;
            Umeng.Analytics.Event("Replay_"+ mGameData.currentLevel);
        }
        else if (currentDown == 2)
        {
            SoundManager.Instance.PlaySoundAudio("Click");
            GoHome();
        }
    }
    /// <summary>
    /// Leaves the round for the main screen: clears the current mode's score display, pops two
    /// panels and restarts the game shell. If a success is still pending, it judges and saves the
    /// stars before star info is reloaded, so the main screen's total includes them. It is also the
    /// NextLevel handler on the last level.
    /// </summary>
    void GoHome()
    {
        isBack = true;
        UnityAdsAndAdmob.ShowInterstitial();
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            PanelManager.instance.uiBattle.Remove();
            PanelManager.instance.uiBattle.ReSetScore();
        }
        else if (mGameData.mGameModel == GameModel.H_Battle)
            PanelManager.instance.uIH_Battle.ReSetScore();
        else if (mGameData.mGameModel == GameModel.C_Battle)
        {
            PanelManager.instance.uILoopBattle.ReSetScore();
        }
        GameController._instance.pm.CloseCurrentPanel();
        GameController._instance.pm.CloseCurrentPanel();
        GameController._instance.StartGame();
        if (isSuccess)
        {
            JudgeStar();
            // Clearing isSuccess right after JudgeStar keeps a later call from saving the stars
            // again.
            isSuccess = false;
        }
        DataManager.LoadLevelStarInfo();
        PanelManager.instance.uiMain.UpdateTotalStar();
 
       
        HideFail();
        mGameData.successStars = 0;
        GameController._instance.mapRoot.GoLevelHome();
    }
    /// <summary>
    /// Advances from a won level to the next one. It resets the revive count and death flag,
    /// reloads star totals, closes panels, clears scores, increments currentLevel, and reads the
    /// new level's layout string and battle JSON.
    /// </summary>
    void NextLevelButton()
    {
        Umeng.GA.FinishLevel("Level-"+mGameData.currentLevel);
         GameController._instance.mapRoot.CountReborn = 1;
        GameController._instance.mapRoot._IsDie = false;
        UnityAdsAndAdmob.ShowInterstitial();
       
        DataManager.LoadLevelStarInfo();
        PanelManager.instance.uiMain.UpdateTotalStar();
        PanelManager.instance.uiBattle.Remove();
        GameController._instance.pm.CloseSomePanel();
        PanelManager.instance.uiBattle.ShowBallCount(mGameData.dropPoint, GameController._instance.mapRoot.shootGun.ballNum, true);
        GameController._instance.OpenUIBattle();
        PanelManager.instance.uiBattle.ReStarScroll();
        isResult = false;
        mGameData.gainScore = 0;
        mGameData.CurrentScore = 0;
        mGameData.successStars = 0;
        mGameData.gainScore = 0;
        mGameData.currentLevel++;
          // The layout string is fetched here but only loaded after the star thresholds are read,
          // at LoadLevelUsingStr.
          str = GameController._instance.mapRoot.levelBuilder.GetLevelData("level" + mGameData.currentLevel);
        GameController._instance.mapRoot.GoLevelHome();
        GameController._instance.mapRoot.DesPreview();

        string strBattle = GameController._instance.mapRoot.levelBuilder.GetBattleData("level" + mGameData.currentLevel);
        JsonObject jsonObject = SimpleJson.SimpleJson.DeserializeObject(strBattle) as JsonObject;
        // All three star thresholds must be non-empty. If any is empty, it logs an error and
        // returns before the level is built, with currentLevel already incremented and the old
        // layout still on the map.
        if (jsonObject.GetString("OneStart").Equals(string.Empty) ||
            jsonObject.GetString("TwoStart").Equals(string.Empty) ||
            jsonObject.GetString("ThreeStart").Equals(string.Empty)
           )
        {
            Debug.LogError("关卡编辑器没有 记录星级信息");
            return;
        }
        else
        {
            mGameData.oneStar = int.Parse(jsonObject.GetString("OneStart"));
            mGameData.twoStar = int.Parse(jsonObject.GetString("TwoStart"));
            mGameData.threeStar = int.Parse(jsonObject.GetString("ThreeStart"));
            // BallNumb is optional: a null or empty value falls back to 60 starting balls. Any
            // present value, like the three thresholds, goes through int.Parse, which throws on
            // non-numeric text.
            if (jsonObject.GetString("BallNumb") == null || jsonObject.GetString("BallNumb").Equals(string.Empty))
                mGameData.initballNum = 60;
            else
                mGameData.initballNum = int.Parse(jsonObject.GetString("BallNumb"));

        }

        
        // The level is built from the saved layout before the preview is shown, the gun refilled
        // with initballNum balls and the map put into battle.
        GameController._instance.mapRoot.levelBuilder.LoadLevelUsingStr(str);
        PanelManager.instance.uiBattle.ShowPreview();
        GameController._instance.mapRoot.shootGun.InitBallList(mGameData.initballNum);
        GameController._instance.mapRoot.OnBattle();
        GameController._instance.mapRoot.ShowDiamond();

        PanelManager.instance.uiBattle.ReSetScore();
        HideSuccess();
        Umeng.GA.StartLevel("Level-" + mGameData.currentLevel);

    }
    /// <summary>
    /// From a result plane, No only hides the dialog and clears isResult, leaving the plane beneath
    /// visible. From the settings path, it pops this panel and reopens settings.
    /// </summary>
    void OnCancelButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        if (isResult)
        {
            dialog.SetActive(false);
            isResult = false;
        }
        else
        {
            GameController._instance.pm.CloseCurrentPanel();
            GameController._instance.OpenUISetting();
        }
    }
    /// <summary>
    /// Home button on the success plane. It returns to the main screen without GoHome's JudgeStar
    /// step, because ShowSuccessPlane already judged and saved the stars.
    /// </summary>
    void OnCloseButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        UnityAdsAndAdmob.ShowInterstitial();
        UnityAdsAndAdmob.ShowInterstitial();
        DataManager.LoadLevelStarInfo();
        PanelManager.instance.uiMain.UpdateTotalStar();
        PanelManager.instance.uiBattle.Remove();
        PanelManager.instance.uiBattle.ReSetScore();
        GameController._instance.pm.CloseCurrentPanel();
        GameController._instance.pm.CloseCurrentPanel();
        GameController._instance.StartGame();
        GameController._instance.mapRoot.GoLevelHome();
        HideFail();
        HideSuccess();
        mGameData.successStars = 0;
    }

    /// <summary>
    /// Opens the confirmation dialog and hides the success plane. i selects the localized title,
    /// Restart for 1 or BackMain for 2, and is kept in currentDown for OnSureButtonClick. Other
    /// values open the dialog with its previous title unchanged.
    /// </summary>
    public void Judge(int i)
    {
        dialog = transform.Find("dialog").gameObject;
        dialog.SetActive(true);
        successPanel = transform.Find("SuccessPlane").gameObject;
        failPanel = transform.Find("FailPlane").gameObject;
        HideSuccess();
        titleText = transform.Find("dialog/BG/Title").GetComponent<Text>();
       
        currentDown = i;
        if (currentDown == 1)
        {
            titleText.text = mGameData.currentLanguageDic["Restart"];

        }
        else if (currentDown == 2)
        {
            titleText.text = mGameData.currentLanguageDic["BackMain"];

        }


    }

    /// <summary>
    /// Runs the revive countdown only while the ring is partly filled and no video is pending. Each
    /// frame subtracts deltaTime: after 4 seconds count is 6 and the fill is 0.6. At zero it resets
    /// count and fill, hides the revive object, shows the fail plane and spends one revive.
    /// isReborn stays false, so the loss sound plays again.
    /// </summary>
    void Update()
    {
        if (remainImage.fillAmount > 0 && isshowad == false)
        {
            count -= Time.deltaTime;
            remainImage.fillAmount = count/10;
            if (count <= 0)
            {
                count = 10;
                remainImage.fillAmount = 0;
                rebornObj.SetActive(false);
                GameController._instance.mapRoot.HideAnim();
                PanelManager.instance.uiSettlement.ShowFailPlane();
                GameController._instance.mapRoot.CountReborn--;
            }
        }
    }

    /// <summary>
    /// Starts the revive offer with a full ring and count 10, so Update begins counting down.
    /// isReborn false lets a later ShowFailPlane play the loss sound.
    /// </summary>
    public void ShowRebornPanel()
    {
        SoundManager.Instance.PlaySoundAudio("Lost");
        isReborn = false;
        rebornObj.SetActive(true);
        remainImage.fillAmount = 1;
        isshowad = false;
        count = 10;
    }

    private void OnContinueButtonClick()
    {
        // isshowad is set before the ad request, so the countdown freezes while the video is
        // shown.
        isshowad = true;
        SoundManager.Instance.PlaySoundAudio("Click");
        OnAdShowing();
    }

    private void OnAdShowing()
    {
        UnityAdsAndAdmob._ins.ShowRewardVedio((result) =>
        {
            // Whatever the result, the revive UI is torn down and the countdown reset. Any result
            // other than 1 goes to the fail plane and spends one revive.
            rebornObj.SetActive(false);
            remainImage.fillAmount = 0;
            isshowad = false;
            count = 10;
            if (result == 1)
            {
                // Revived: the settlement panel closes and the run goes on with the revive spent.
                GameController._instance.pm.CloseCurrentPanel();
                GameController._instance.mapRoot.Reborn();
            }
            else
            {
                GameController._instance.mapRoot.HideAnim();
                ShowFailPlane();
                GameController._instance.mapRoot.CountReborn--;
            }
        });
    }

    /// <summary>
    /// Declines the revive. isReborn true keeps ShowFailPlane from repeating the loss sound, and
    /// zeroing the ring stops Update's countdown.
    /// </summary>
    void OnRejectButtonClick()

    {
        SoundManager.Instance.PlaySoundAudio("Click");
        rebornObj.SetActive(false);
        isReborn = true;
        GameController._instance.mapRoot.HideAnim();
        PanelManager.instance.uiSettlement.ShowFailPlane();
        GameController._instance.mapRoot.CountReborn--;
        remainImage.fillAmount = 0;
    }

    /// <summary>
    /// Restores every collider for a replay. Each one's destroyed flag is cleared. Diamond chunks
    /// go back to the plain square sprite and colours, each chunk is refilled with its TotalScore,
    /// and switch squares are reopened. Each collider then returns to its reset position and is
    /// shown only if it sits below MapRoot.TopY.
    /// </summary>
    private void ShowSquare()
    {
        UnityAdsAndAdmob.ShowInterstitial();
        for (int i = 0; i < GameController._instance.mapRoot.BaseColliders.Count; i++)
        {
            BaseCollider thisCollider = GameController._instance.mapRoot.BaseColliders[i];
            thisCollider.isDestory = false;
            if (thisCollider.colliderType == ColliderType.Chunk)
            {
                ChunkCollider chunk = (ChunkCollider)thisCollider;
                
                if (chunk.isDiamond)
                {
                    chunk.isDiamond = false;
                    chunk.mSprite.sprite = Resources.Load<Sprite>("Prefab/Textures/square");
                    chunk.ColorInit();
                }
                chunk.initChunk(chunk.TotalScore);

                if (chunk.name == "FixationSwitchSquare")
                {
                    // The cast assumes any chunk with this name is a FixationSwitchCollider; any
                    // other type throws InvalidCastException.
                    FixationSwitchCollider chunk2 = (FixationSwitchCollider)chunk;
                    chunk2.isClosed = false;
                    chunk2.CloseAction();
                }
            }
            thisCollider.ReSetingLocalPosition();
            if (thisCollider.transform.localPosition.y < MapRoot.TopY)
            {
                thisCollider.ShowThisCollider();
            }
            else
            {
                thisCollider.HideThisCollider();
            }
        }
    }

    /// <summary>
    /// Handles a win. It adds the map's collected gems only when this level's
    /// DataManager._LevelItems entry, indexed currentLevel - 1, has count 0. It then judges and
    /// saves the stars, resets the revive count and death flag, and opens the success plane with
    /// the dialog hidden.
    /// </summary>
    public void ShowSuccessPlane()
    {
        UnityAdsAndAdmob.ShowCommon();



        if (DataManager._LevelItems[mGameData.currentLevel-1].count == 0)
            mGameData.CurrentGems += GameController._instance.mapRoot.diamondCount;
        // isSuccess is set and then consumed at once by JudgeStar below, so GoHome later finds it
        // false.
        isSuccess = true;
        isResult = true;
        Time.timeScale = 1f;
        if (isSuccess)
        {
            JudgeStar();
            isSuccess = false;
        }
        DataManager.SaveSuccessStars();

        GameController._instance.mapRoot.CountReborn = 1;
        GameController._instance.mapRoot._IsDie = false;

        SoundManager.Instance.PlaySoundAudio("Win");
        GameController._instance.OpenUISettlement();
        dialog = transform.Find("dialog").gameObject;
        successPanel = transform.Find("SuccessPlane").gameObject;
        nextLevelButton = transform.Find("SuccessPlane/NextLevel").GetComponent<Button>();
        successlevelTitle = transform.Find("SuccessPlane/LevelTitle").GetComponent<Text>();
        successPanel.SetActive(true);
        dialog.SetActive(false);
        starController.SetActive(true);

        // Listeners are cleared first because this method runs on every win. NextLevel advances
        // while currentLevel is below levelCount.Length and goes home otherwise. For example, with
        // 50 entries, level 49 gets NextLevelButton and level 50 gets GoHome.
        nextLevelButton.onClick.RemoveAllListeners();
        if (mGameData.currentLevel < GameController._instance.mapRoot.levelBuilder.levelCount.Length)
        {
            nextLevelButton.onClick.AddListener(NextLevelButton);
        }
        else
        {
            nextLevelButton.onClick.AddListener(GoHome);
        }
        successlevelTitle.text = mGameData.currentLanguageDic["Success"];

        // GameResult animates the stars using the same thresholds JudgeStar just used.
        StartCoroutine(GameResult());
    }

    /// <summary>
    /// Opens the fail plane with the dialog hidden and rebinds Home and ReStart to handlers that
    /// call Judge(2) and Judge(1). Clearing listeners first keeps repeated failures from stacking
    /// handlers.
    /// </summary>
    public void ShowFailPlane()
    {
        UnityAdsAndAdmob.ShowCommon();
        Umeng.GA.FailLevel("Level-" + mGameData.currentLevel);
        isSuccess = false;
        if(!isReborn)
            SoundManager.Instance.PlaySoundAudio("Lost");
        GameController._instance.OpenUISettlement();
        dialog = transform.Find("dialog").gameObject;
        failPanel = transform.Find("FailPlane").gameObject;
        backDialogToMainButton = transform.Find("FailPlane/Home").GetComponent<Button>();
        againButton = transform.Find("FailPlane/ReStart").GetComponent<Button>();
        faillevelTitle = transform.Find("FailPlane/LevelTitle").GetComponent<Text>();
        backDialogToMainButton.onClick.RemoveAllListeners();
        backDialogToMainButton.onClick.AddListener(BackDialogToMianButton);
        againButton.onClick.RemoveAllListeners();
        againButton.onClick.AddListener(AgainButton);
        starController.SetActive(true);
        failPanel.SetActive(true);
        dialog.SetActive(false);
        faillevelTitle.text = mGameData.currentLanguageDic["Losed"];
    }

    void BackDialogToMianButton()
    {
        GameController._instance.mapRoot.CountReborn = 1;
        GameController._instance.mapRoot._IsDie = false;
        SoundManager.Instance.PlaySoundAudio("Click");

        // isResult true makes the dialog's No only hide the dialog, leaving the fail plane
        // showing.
        isResult = true;
        Judge(2);
    }

    void AgainButton()
    {
        GameController._instance.mapRoot.CountReborn = 1;
        GameController._instance.mapRoot._IsDie = false;
        SoundManager.Instance.PlaySoundAudio("Click");
        // As with Home, isResult true makes No return to the fail plane instead of settings.
        isResult = true;
        Judge(1);

    }

    public void HideSuccess()
    {
        successPanel.SetActive(false);
    }

    public void HideFail()
    {
        failPanel.SetActive(false);
    }

    /// <summary>
    /// Coroutine that hides all stars, then reveals one, two or three at half-second intervals
    /// according to the band CurrentScore falls in, calling UpdaetSilder once per star. A score
    /// below oneStar shows no stars and leaves the slider alone. With thresholds 100, 200 and 300
    /// and a score of 250, star 0 appears, star 1 follows half a second later, and the meter
    /// advances twice.
    /// </summary>
    IEnumerator GameResult()
    {
        for (int i = 0; i < star.Length; i++)
        {
            star[i].SetActive(false);
        }
        if (mGameData.CurrentScore >= mGameData.oneStar && mGameData.CurrentScore < mGameData.twoStar)
        {
            SoundManager.Instance.PlayStarAudio();       
            star[1].SetActive(false);
            star[2].SetActive(false);
            star[0].SetActive(true);
            // Only the one-star branch sets the slider directly, from the current awardStarCount,
            // before UpdaetSilder sets it again.
            starSlider.value = (float)mGameData.awardStarCount / 60;
            yield return new WaitForSeconds(0.5f);
            UpdaetSilder();
            
        }
        else if (mGameData.CurrentScore >= mGameData.twoStar && mGameData.CurrentScore < mGameData.threeStar)
        {
            star[0].SetActive(true);
            SoundManager.Instance.PlayStarAudio();
             UpdaetSilder();
            yield return new WaitForSeconds(0.5f);
            star[1].SetActive(true);
            SoundManager.Instance.PlayStarAudio();
            star[2].SetActive(false);
            UpdaetSilder();
            
        }
        else if (mGameData.CurrentScore >= mGameData.threeStar)
        {
            star[0].SetActive(true);
            SoundManager.Instance.PlayStarAudio();
            UpdaetSilder();
            yield return new WaitForSeconds(0.5f);
            star[1].SetActive(true);
            SoundManager.Instance.PlayStarAudio();
            UpdaetSilder();
            yield return new WaitForSeconds(0.5f);
            star[2].SetActive(true);
            SoundManager.Instance.PlayStarAudio();
            UpdaetSilder();
        }
    }

    /// <summary>
    /// Maps CurrentScore onto stars using half-open bands: oneStar up to twoStar gives 1, twoStar
    /// up to threeStar gives 2, and threeStar or more gives 3. Below oneStar, successStars keeps
    /// its previous value, and it is saved either way.
    /// </summary>
    void JudgeStar()
    {
        if (mGameData.CurrentScore >= mGameData.oneStar && mGameData.CurrentScore < mGameData.twoStar)
        {
            mGameData.successStars = 1;
        }
        else if (mGameData.CurrentScore >= mGameData.twoStar && mGameData.CurrentScore < mGameData.threeStar)
        {
            mGameData.successStars = 2;
        }
        else if (mGameData.CurrentScore >= mGameData.threeStar)
        {


            mGameData.successStars = 3;
        }

        DataManager.SaveSuccessStars();
    }
    /// <summary>
    /// Adds one star to the reward meter, but only while this level's _LevelItems count is 0.
    /// Reaching 30 awards 50 gems and reaching 60 awards 100, each with a tip. The slider spans 0
    /// to 60. For example, 29 becomes 30: 50 gems, slider 0.5, label 30/60 and the first marker
    /// made opaque.
    /// </summary>
    public void UpdaetSilder()
    {
        if (DataManager._LevelItems[mGameData.currentLevel - 1].count == 0)
        {
            
            mGameData.awardStarCount++;
            if(mGameData.awardStarCount == 30)
            {
                mGameData.CurrentGems += 50;
                Sprite[] sprites = new Sprite[] { diamond };
                int[] count = new int[] { 50 };
                GameController._instance.OpenUIAwardTip(1, sprites, count);
            }
            if (mGameData.awardStarCount == 60)
            {
                mGameData.CurrentGems += 100;
                Sprite[] sprites = new Sprite[] { diamond };
                int[] count = new int[] { 100 };
                GameController._instance.OpenUIAwardTip(1, sprites, count);
            }
            
            if (mGameData.awardStarCount < 30)
            {
                star1.color = new Color(1f, 1f, 1f, 0.5f);
                star2.color = new Color(1f, 1f, 1f, 0.5f);
                starSlider.value = (float)mGameData.awardStarCount / 60;
                totalStar.text = mGameData.awardStarCount + "/30";
            }
            else if (mGameData.awardStarCount <= 60)
            {
                starSlider.value = (float)mGameData.awardStarCount / 60;
                totalStar.text = mGameData.awardStarCount + "/60";
                star1.color = new Color(1f, 1f, 1f, 1f);
                if (mGameData.awardStarCount == 60)
                {
                    star2.color = new Color(1f, 1f, 1f, 1f);
                }
            }
            // A count of 61 wraps to 1, with both markers back to half transparent and the label
            // at 1/30.
            if (mGameData.awardStarCount > 60)
            {
                        star1.color = new Color(1f, 1f, 1f, 0.5f);
                        star2.color = new Color(1f, 1f, 1f, 0.5f);
                mGameData.awardStarCount = 1;
                starSlider.value = (float)mGameData.awardStarCount / 60;
                totalStar.text = mGameData.awardStarCount + "/30";
            }
        }
    }
    /// <summary>
    /// Fills the inspector-assigned texts from the current language dictionary. Each index must
    /// match its text, and the array needs at least eight entries because index 7 is written.
    /// </summary>
    public void ChangeLanguage()
    {
        needChangeLanguage[0].text = mGameData.currentLanguageDic["YES"];
        needChangeLanguage[1].text = mGameData.currentLanguageDic["NO"];
        needChangeLanguage[2].text = mGameData.currentLanguageDic["RebornTitle"];
        needChangeLanguage[3].text = mGameData.currentLanguageDic["RebornVedio"];
        needChangeLanguage[4].text = mGameData.currentLanguageDic["RebornReject"];
        needChangeLanguage[5].text = mGameData.currentLanguageDic["FailLevel"];
        needChangeLanguage[7].text = mGameData.currentLanguageDic["FailLevel"];

    }
}
