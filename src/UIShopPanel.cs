/*
 * Runs the shop panel, which has a gem page and a ball-skin page. ShowShopOrBallPanel switches
 * between the two pages. Gem buttons pass a product ID to the purchaser, and a successful result
 * goes to SwitchPurchaser. SwitchPurchaser adds gems or props to mGameData, shows an award tip and
 * refreshes the main panel's totals. A rewarded video grants 50 gems the same way. Skin buttons go
 * through UpdateHoodle, which buys a skin for 800 gems or selects one already owned.
 * InitShopHoodle then redraws every skin slot from the ownership table and the current skin index.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using UnityEngine.SocialPlatforms;

public class UIShopPanel : BaseView
{
    private Transform genObj;
    private Transform hoodleObj;
    private Button closeButton;
    /// <summary>
    /// The skin arrays are indexed by skin index: price label, in-use/select label, slot
    /// background, buy button and price icon. hoodleNameText uses its own indexing, as
    /// ChangeLanguage shows.
    /// </summary>
    public Text[] hoodleNameText;
    public Text[] hoodleText, usedText;
    public Image[] hoodleImage;
    public Button[] hooldeButton;
    public Image[] DiamondImage;

    public Text[] textConternts;
    /// <summary>
    /// A button's position in this array is the product ID passed to the purchaser and to
    /// SwitchPurchaser.
    /// </summary>
    public Button[] ClickBtns;

    public Button restorePurchase;

    public Text[] textBtns;
    /// <summary>
    /// Slot backgrounds loaded in Start: used marks the current skin, unUsed marks owned skins, and
    /// default marks skins not yet bought.
    /// </summary>
    private Sprite usedSprite, unUsedSprite, defaultSprite;
    /// <summary>
    /// Icons for award tips. SwitchPurchaser reads fixed indices 0 to 15 from this array.
    /// </summary>
    public Image[] ItemSprites;
    private GameObject shopPanel;
    private GameObject ballPanel;

    private bool isFinish;

    // Use this for initialization
    void Start()
    {

        closeButton = transform.Find("CloseButton").GetComponent<Button>();

        usedSprite = Resources.Load<Sprite>("Prefab/Textures/Used");
        unUsedSprite = Resources.Load<Sprite>("Prefab/Textures/UnUsed");
        defaultSprite = Resources.Load<Sprite>("Prefab/Textures/key");

        closeButton.onClick.AddListener(OnCloseButtonClick);

        // The listener is attached even though the button is hidden a few lines below.
        restorePurchase.onClick.AddListener(OnRestorePurchaseButtonClick);

        AddButtonListen();

        AddhoodleButtonListen();

        restorePurchase.gameObject.SetActive(false);//立即隐藏该舍弃功能
    }

    void OnRestorePurchaseButtonClick()
    {
        // A successful restore applies the same no-ads setting as product 9.
        GameController._instance.purchaser.RestorePurchases(() =>
        {
            UnityAdsAndAdmob.NoADSSeting();
        });
    }
    #region 事件
    void OnCloseButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        GameController._instance.pm.CloseCurrentPanel();
        // Closing the shop mid-level puts the battle back on and sets timeScale to 1, so play
        // moves again.
        if (mGameData.mGameModel == GameModel.LevelBattle)
        {
            mGameData.OnBattle = true;
            Time.timeScale = 1;
        }
    }
    public void OnShopVedioButtonClick()
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        UnityAdsAndAdmob._ins.ShowRewardVedio((state) =>
        {
            // State 0 grants nothing. Any other state adds 50 gems.
            if (state == 0)
            {

            }
            else
            {
                //add diamond
                mGameData.CurrentGems += 50;
                OnInOneSingTips(ItemSprites[0].sprite, 50);
                PanelManager.instance.uiMain.UpdateTotalStar();
            }
        });
    }

    void AddButtonListen()
    {
        for (int i = 0; i < ClickBtns.Length; i++)
        {
            // A C# for loop shares one variable across iterations. Without this copy, every lambda
            // would see the final value ClickBtns.Length.
            int id = i;
            ClickBtns[i].onClick.AddListener(() => initPurchaserlistener(id));
        }
        transform.Find("BG/Gen/VedioButton").GetComponent<Button>().onClick.AddListener(OnShopVedioButtonClick);
    }
    void AddhoodleButtonListen()
    {
        // Buttons 0 to 16 map straight to skin indices, so hooldeButton needs at least 17 entries.
        hooldeButton[0].onClick.AddListener(() => UpdateHoodle(0));//免费
        hooldeButton[1].onClick.AddListener(() => UpdateHoodle(1));//对号、钻戒
        hooldeButton[2].onClick.AddListener(() => UpdateHoodle(2));//十字、钻石
        hooldeButton[3].onClick.AddListener(() => UpdateHoodle(3));//心心
        hooldeButton[4].onClick.AddListener(() => UpdateHoodle(4));//地球
        hooldeButton[5].onClick.AddListener(() => UpdateHoodle(5));//橙子
        hooldeButton[6].onClick.AddListener(() => UpdateHoodle(6));//西瓜
        hooldeButton[7].onClick.AddListener(() => UpdateHoodle(7));//猕猴桃
        hooldeButton[8].onClick.AddListener(() => UpdateHoodle(8));//火龙果
        hooldeButton[9].onClick.AddListener(() => UpdateHoodle(9));//洋葱
        hooldeButton[10].onClick.AddListener(() => UpdateHoodle(10));//柚子
        hooldeButton[11].onClick.AddListener(() => UpdateHoodle(11));//哈密瓜
        hooldeButton[12].onClick.AddListener(() => UpdateHoodle(12));//杨桃
        hooldeButton[13].onClick.AddListener(() => UpdateHoodle(13));//菠萝
        hooldeButton[14].onClick.AddListener(() => UpdateHoodle(14));//辣椒
        hooldeButton[15].onClick.AddListener(() => UpdateHoodle(15));//山竹
        hooldeButton[16].onClick.AddListener(() => UpdateHoodle(16));//仙人果
    }
    #endregion

    #region shop-Hoodle
    public void InitShopHoodle()
    {
        // The current skin is drawn as in use first. In the loop below, the owned branch skips it,
        // and the else branch only touches unowned skins, so its state is left intact.
        int currentIndex = mGameData.CurrentBallPerfabs;
        Debug.LogError(currentIndex);
        hoodleText[currentIndex].gameObject.SetActive(false);
        usedText[currentIndex].gameObject.SetActive(true);
        usedText[currentIndex].text = mGameData.currentLanguageDic["inuse"];
        hoodleImage[currentIndex].sprite = usedSprite;
        DiamondImage[currentIndex].gameObject.SetActive(false);
        for (int i = 0; i < mGameData.DBBallPerfabs.Count; i++)
        {
            // Ownership keys are the skin index as a decimal string ("0", "1", ...). The view
            // arrays must be at least DBBallPerfabs.Count long.
            bool owned = mGameData.DBBallPerfabs[i + string.Empty];
            if (owned == true && i != currentIndex)
            {
                hoodleText[i].gameObject.SetActive(false);
                usedText[i].gameObject.SetActive(true);
                usedText[i].text = mGameData.currentLanguageDic["select"];
                DiamondImage[i].gameObject.SetActive(false);
                hoodleImage[i].sprite = unUsedSprite;
            }
            else
            {
                if (owned == false)
                {
                    DiamondImage[i].gameObject.SetActive(true);
                    hoodleText[i].text = 800 + string.Empty;
                    hoodleImage[i].sprite = defaultSprite;
                }
            }
        }
    }

    void UpdateHoodle(int index)
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        int lastIndex = mGameData.CurrentBallPerfabs;
        // Ownership is read before any purchase, so buying and selecting take two clicks. Example:
        // skin 3 unowned with 1000 gems; the first click buys it and leaves 200; the select branch
        // is skipped because this value is false; the second click makes it current.
        bool isUsedInfo = mGameData.DBBallPerfabs[index + string.Empty];
        if (!isUsedInfo && mGameData.CurrentGems >= 800)
        {
            //允许购买
            RectTransform r = hoodleText[index].GetComponent<RectTransform>();
            r.anchoredPosition = new Vector2(r.anchoredPosition.x - 30, r.anchoredPosition.y);
            hoodleText[index].gameObject.SetActive(false);
            usedText[index].gameObject.SetActive(true);
            usedText[index].text = mGameData.currentLanguageDic["select"];
            hoodleImage[index].sprite = unUsedSprite;
            DiamondImage[index].gameObject.SetActive(false);
            mGameData.DBBallPerfabs[index + string.Empty] = true;
            mGameData.CurrentGems -= 800;
            PanelManager.instance.uiMain.UpdateTotalStar();
        }
        else
        {
            //禁止购买
        }
        // Only the index changes here. InitShopHoodle below redraws every slot, which turns the
        // previous skin back to select.
        if (lastIndex != index && isUsedInfo == true)
        {
            //允许改变皮肤
            usedText[lastIndex].text = mGameData.currentLanguageDic["select"];
            hoodleImage[index].sprite = unUsedSprite;
            usedText[index].text = mGameData.currentLanguageDic["inuse"];
            mGameData.CurrentBallPerfabs = index;
            hoodleImage[index].sprite = usedSprite;
        }
        InitShopHoodle();
    }

    #endregion

    #region 购买
    void initPurchaserlistener(int ID)
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        // Only result 1 grants the product. Result 0 and any other value do nothing.
        GameController._instance.purchaser.DoIapPurchase(ID, (result) =>
        {
            if (result == 0)
            {
            }
            else if (result == 1)
            {
                SwitchPurchaser(ID);
            }
        });
    }
    void SwitchPurchaser(int ID)
    {
        SoundManager.Instance.PlaySoundAudio("Click");
        // IDs 0–5 add gems. 6 and 7 add gems plus props "0" and "4". 8 adds four prop kinds. 9
        // removes ads. Other IDs grant nothing but still refresh the totals below.
        switch (ID)
        {
            case 0:
                //100
                mGameData.CurrentGems += 100;
                OnInOneSingTips(ItemSprites[1].sprite, 100);
                break;
            case 1:
                //200
                mGameData.CurrentGems += 200;
                OnInOneSingTips(ItemSprites[2].sprite, 200);
                break;
            case 2:
                //650
                mGameData.CurrentGems += 650;
                OnInOneSingTips(ItemSprites[3].sprite, 650);
                break;
            case 3:
                //1500
                mGameData.CurrentGems += 1500;
                OnInOneSingTips(ItemSprites[4].sprite, 1500);
                break;
            case 4:
                //3500
                mGameData.CurrentGems += 3500;
                OnInOneSingTips(ItemSprites[5].sprite, 3500);
                break;
            case 5:
                //10000
                mGameData.CurrentGems += 10000;
                OnInOneSingTips(ItemSprites[5].sprite, 10000);
                break;
            case 6:
                //5000+15钻头+15点射
                mGameData.CurrentGems += 5000;
                // Prop counts are keyed by prop ID string and updated by read, add and write back.
                mGameData.DBPropNums["0"] = mGameData.DBPropNums["0"] + 15;
                mGameData.DBPropNums["4"] = mGameData.DBPropNums["4"] + 15;
                Sprite[] SpriteArray6 = { ItemSprites[6].sprite, ItemSprites[7].sprite, ItemSprites[8].sprite };
                int[] intArray6 = { 5000, 15, 15 };
                // The first argument matches the length of both arrays.
                GameController._instance.OpenUIAwardTip(3, SpriteArray6, intArray6);
                break;
            case 7:
                //10000+35钻头+35点射
                mGameData.CurrentGems += 10000;
                mGameData.DBPropNums["0"] = mGameData.DBPropNums["0"] + 35;
                mGameData.DBPropNums["4"] = mGameData.DBPropNums["4"] + 35;
                Sprite[] SpriteArray7 = { ItemSprites[9].sprite, ItemSprites[10].sprite, ItemSprites[11].sprite };
                int[] intArray7 = { 10000, 35, 35 };
                GameController._instance.OpenUIAwardTip(3, SpriteArray7, intArray7);
                break;
            case 8:
                //50钻头+50炸弹+50双排+50点射
                mGameData.DBPropNums["0"] = mGameData.DBPropNums["0"] + 50;
                mGameData.DBPropNums["2"] = mGameData.DBPropNums["2"] + 50;
                mGameData.DBPropNums["3"] = mGameData.DBPropNums["3"] + 50;
                mGameData.DBPropNums["4"] = mGameData.DBPropNums["4"] + 50;
                Sprite[] SpriteArray8 = { ItemSprites[12].sprite, ItemSprites[13].sprite, ItemSprites[14].sprite, ItemSprites[15].sprite };
                int[] intArray8 = { 50, 50, 50, 50 };
                GameController._instance.OpenUIAwardTip(4, SpriteArray8, intArray8);
                break;
            case 9:
                //去广告
                UnityAdsAndAdmob.NoADSSeting();
                break;
        }

        PanelManager.instance.uiMain.UpdateTotalStar();

    }
    /// <summary>
    /// Wraps a single reward into one-element arrays for the award tip.
    /// </summary>
    public void OnInOneSingTips(Sprite ItemSprite, int ItemNum)
    {
        Sprite[] SpriteArray = { ItemSprite };
        int[] intArray = { ItemNum };
        GameController._instance.OpenUIAwardTip(1, SpriteArray, intArray);
    }
    #endregion
    /// <summary>
    /// 设置不同语言的文本
    /// </summary>
    public void ChangeLanguage()
    {
        // Going by the keys, the first three entries hold shop labels and ball names start at 3,
        // so these indices differ from the skin indices. hoodleNameText needs at least 21 entries.
        hoodleNameText[0].text = mGameData.currentLanguageDic["NOADS"];
        hoodleNameText[1].text = mGameData.currentLanguageDic["RecoverBuy"];
        hoodleNameText[2].text = mGameData.currentLanguageDic["ShopName"];
        hoodleNameText[3].text = mGameData.currentLanguageDic["origin"];
        hoodleNameText[4].text = mGameData.currentLanguageDic["orange"];
        hoodleNameText[5].text = mGameData.currentLanguageDic["watermelon"];
        hoodleNameText[6].text = mGameData.currentLanguageDic["kififruit"];
        hoodleNameText[7].text = mGameData.currentLanguageDic["Dragonfruit"];
        hoodleNameText[8].text = mGameData.currentLanguageDic["onion"];
        hoodleNameText[9].text = mGameData.currentLanguageDic["pomelo"];
        hoodleNameText[10].text = mGameData.currentLanguageDic["hamimelon"];
        hoodleNameText[11].text = mGameData.currentLanguageDic["carambola"];
        hoodleNameText[12].text = mGameData.currentLanguageDic["pineapple"];
        hoodleNameText[13].text = mGameData.currentLanguageDic["pepper"];
        hoodleNameText[14].text = mGameData.currentLanguageDic["mangosteen"];
        hoodleNameText[15].text = mGameData.currentLanguageDic["fairyfruit"];
        hoodleNameText[16].text = mGameData.currentLanguageDic["pomegranate"];
        hoodleNameText[17].text = mGameData.currentLanguageDic["tomato"];
        hoodleNameText[18].text = mGameData.currentLanguageDic["coconut"];
        hoodleNameText[19].text = mGameData.currentLanguageDic["cabbage"];
        hoodleNameText[20].text = mGameData.currentLanguageDic["BallText"];
    }
    public void ShowShopOrBallPanel(int index)
    {
        // Looked up on every call. Index 0 shows the gem page, 1 shows the ball page, and any
        // other value leaves both as they are.
        ballPanel = transform.Find("BG/Hoodle").gameObject;
        shopPanel = transform.Find("BG/Gen").gameObject;
        if (index == 0)
        {
            shopPanel.SetActive(true);
            ballPanel.SetActive(false);
        }
        else if (index == 1)
        {
            shopPanel.SetActive(false);
            ballPanel.SetActive(true);
        }
    }
}
