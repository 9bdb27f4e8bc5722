using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The H-ball battle panel: a level panel with the treasure. Reaching a gift's score grants its
/// items; once taken the treasure stays closed until its opening time comes again.
/// </summary>
public class UIH_Battle : UIBattle
{
    public GameObject giftPanel;
    public Text[] giftTexts;
    public Text remainText;
    public Sprite[] propSprites;
    public int openHours = 2;
    H_BattleGift[] gifts = new H_BattleGift[0];
    int nextGift;

    protected override void Update()
    {
        base.Update();
        if (mGameData.isAward || nextGift >= gifts.Length || mGameData.CurrentScore < gifts[nextGift].score) return;
        H_BattleGift gift = gifts[nextGift++];
        int count = 0;
        Sprite[] sprites = new Sprite[gift.rewardID.Length];
        int[] nums = new int[gift.rewardID.Length];
        for (int i = 0; i < gift.rewardID.Length; i++)
        {
            if (gift.rewardCount[i] <= 0) continue;
            DataManager.AddPropNum(gift.rewardID[i], gift.rewardCount[i]);
            sprites[count] = propSprites[gift.rewardID[i]];
            nums[count++] = gift.rewardCount[i];
        }
        giftTexts[nextGift - 1].text = "OK";
        GameController._instance.OpenUIAwardTip(count, sprites, nums);
        if (nextGift >= gifts.Length) CloseTreasure();
        DataManager.SavePlayerDataNormal();
    }

    /// <summary>The treasure is taken: it opens again openHours later.</summary>
    void CloseTreasure()
    {
        mGameData.isAward = true;
        DateTime open = DateTime.Now.AddHours(openHours);
        mGameData.OpenGiftTimeDay = open.Day;
        mGameData.OpenGiftTimeHour = open.Hour;
        mGameData.OpenGiftTimerMinute = open.Minute;
        mGameData.OpenGiftTimerSecond = open.Second;
        giftPanel.SetActive(false);
        PanelManager.instance.uiMain.ShowH_BallEffect();
    }

    /// <summary>Opens the treasure again once its time has passed, else shows the time left.</summary>
    public void InitTime()
    {
        if (!mGameData.isAward) return;
        DateTime now = DateTime.Now;
        DateTime open = new DateTime(now.Year, now.Month, 1).AddDays(Math.Min(mGameData.OpenGiftTimeDay, 31) - 1)
            .AddHours(mGameData.OpenGiftTimeHour).AddMinutes(mGameData.OpenGiftTimerMinute).AddSeconds(mGameData.OpenGiftTimerSecond);
        // The saved time holds no month: take the one that puts it nearest to now.
        if ((open - now).TotalDays > 15) open = open.AddMonths(-1);
        else if ((open - now).TotalDays < -15) open = open.AddMonths(1);
        TimeSpan left = open - now;
        if (left <= TimeSpan.Zero)
        {
            mGameData.isAward = false;
            mGameData.remainHour = 0;
            mGameData.remainMinute = 0;
        }
        else
        {
            mGameData.remainHour = (int)left.TotalHours;
            mGameData.remainMinute = left.Minutes;
            remainText.text = mGameData.remainHour + ":" + mGameData.remainMinute.ToString("00");
        }
        DataManager.SavePlayerDataNormal();
    }

    /// <summary>Shows the Reward table's gifts with their score targets, unless the treasure is closed.</summary>
    public void ShowH_BattleGift()
    {
        InitTime();
        nextGift = 0;
        gifts = new H_BattleGift[giftTexts.Length];
        for (int i = 0; i < gifts.Length; i++)
        {
            gifts[i] = DataManager.GetGiftInfo(i + 1);
            giftTexts[i].text = gifts[i].score.ToString();
        }
        giftPanel.SetActive(!mGameData.isAward);
        remainText.gameObject.SetActive(mGameData.isAward);
    }

    public override void ChangeLanguage()
    {
        base.ChangeLanguage();
        needChangeLanguage[6].text = mGameData.currentLanguageDic["H_BallPreview"];
    }
}
