/*
 * Drives the game through the inherited harness: each test calls Start, clicks scene paths, then
 * checks label text, panel state or saved data. The tests cover skin purchase and selection, gem
 * packs, the shop video, the no-ads purchase and restore. The expected totals assume a fresh start
 * with 100 gems and skin 0 in use. Setting Store.Pays switches the store from declining to paying.
 * Restart reloads saved data so persistence can be checked.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests : GameHarness
{
    /// <summary>
    /// Path prefixes joined with child names such as Skin1 or Pack2: Skins is the skin grid and
    /// Gems is the gem-pack page.
    /// </summary>
    const string Skins = "Canvas/UIShopPanel/BG/Hoodle/";
    const string Gems = "Canvas/UIShopPanel/BG/Gen/";

    /// <summary>
    /// Closes the sign-in popup before opening the skin page; the other shop tests use the same
    /// order.
    /// </summary>
    void OpenSkins()
    {
        Click("Canvas/UIMain/SignInPlane/CloseButton");
        Click("Canvas/UIMain/BottonPlane/BG/BALL");
    }

    /// <summary>
    /// Price boundary: 800 gems buys skin 1 and leaves 0, while 799 is refused and the balance
    /// stays 799. In both cases skin 0 stays in use, so buying does not select.
    /// </summary>
    [Theory]
    [InlineData(800, true)]
    [InlineData(799, false)]
    public void ALockedSkinCosts800Gems(int gems, bool bought)
    {
        Start();
        mGameData.CurrentGems = gems;
        OpenSkins();
        Assert.Equal("Orange", Text(Skins + "Skin1/Name"));
        Assert.Equal("800", Text(Skins + "Skin1/Price"));
        Click(Skins + "Skin1");
        Assert.Equal(bought, mGameData.DBBallPerfabs["1"]);
        Assert.Equal(bought ? 0 : 799, mGameData.CurrentGems);
        if (bought) Assert.Equal("0", Text("Canvas/UIMain/TopPlane/BG/Used/Text"));
        Assert.Equal(0, mGameData.CurrentBallPerfabs);
    }

    [Fact]
    public void ClickingAnOwnedSkinPutsItInUse()
    {
        Start();
        // Unlocks skin 4 directly, so selection is tested without paying.
        DataManager.UnLockBallPerfabs(4);
        OpenSkins();
        Assert.Equal("Select", Text(Skins + "Skin4/Used"));
        Click(Skins + "Skin4");
        Assert.Equal(4, mGameData.CurrentBallPerfabs);
        Assert.Equal("In use", Text(Skins + "Skin4/Used"));
        Assert.Equal("Select", Text(Skins + "Skin0/Used"));
        Click("Canvas/UIShopPanel/CloseButton");
        Assert.False(Active("Canvas/UIShopPanel"));
    }

    [Fact]
    public void ABoughtSkinInUseIsKeptWhenTheProgramEnds()
    {
        Start();
        mGameData.CurrentGems = 1000;
        OpenSkins();
        // The first click buys skin 1 (1000 minus 800 leaves 200), and the second click on the
        // now-owned skin puts it in use.
        Click(Skins + "Skin1");
        Click(Skins + "Skin1");
        // Ends the run with a quit command; after Restart, the purchase, selection and balance
        // must all still hold.
        Player.Run(new System.IO.StringReader("quit"), output);
        Restart();
        Assert.True(mGameData.DBBallPerfabs["1"]);
        Assert.Equal(1, mGameData.CurrentBallPerfabs);
        Assert.Equal(200, mGameData.CurrentGems);
    }

    [Fact]
    public void AGemPackIsGrantedOnlyWhenTheStorePays()
    {
        Start();
        Click("Canvas/UIMain/SignInPlane/CloseButton");
        Click("Canvas/UIMain/BottonPlane/BG/Shop");
        Assert.True(Active(Gems));
        Assert.Equal(10, GameController._instance.purchaser.DayPrices.Count);
        // Store.Pays is still false, so the purchase is declined: the balance stays 100 and the
        // decline is logged.
        Click(Gems + "Pack2");
        Assert.Equal(100, mGameData.CurrentGems);
        Assert.Contains("PaymentDeclined", output.ToString());

        Store.Pays = true;
        Click(Gems + "Pack2");
        // The paid pack adds 650, so 100 + 650 = 750, and both the award tip and the top bar show
        // it.
        Assert.Equal(750, mGameData.CurrentGems);
        Assert.Equal("x650", Text("Canvas/UIAwardTip/Item0/Count"));
        Assert.Equal("750", Text("Canvas/UIMain/TopPlane/BG/Used/Text"));
    }

    [Fact]
    public void ShopVideoGives50Gems()
    {
        Start();
        Click("Canvas/UIMain/SignInPlane/CloseButton");
        Click("Canvas/UIMain/BottonPlane/BG/Shop");
        // The video adds 50 gems: 100 becomes 150.
        Click(Gems + "VedioButton");
        Assert.Equal(150, mGameData.CurrentGems);
    }

    [Fact]
    public void PaidNoAdsStopsInterstitialsAndIsRemembered()
    {
        Start();
        Click("Canvas/UIMain/SignInPlane/CloseButton");
        Click("Canvas/UIMain/TopPlane/BG/Setting");
        Click("Canvas/UIMain/SettingPlane/NOADSButton");
        Assert.False(UnityAdsAndAdmob.isNoAds);

        Store.Pays = true;
        Click("Canvas/UIMain/SettingPlane/NOADSButton");
        Assert.True(UnityAdsAndAdmob.isNoAds);
        Restart();
        // Records the output length so only output after Restart is searched for the [ad] marker.
        int before = output.ToString().Length;
        UnityAdsAndAdmob.ShowInterstitial();
        UnityAdsAndAdmob.ShowBanner();
        Assert.DoesNotContain("[ad]", output.ToString().Substring(before));
    }

    [Theory]
    [InlineData(RuntimePlatform.LinuxPlayer, false)]
    [InlineData(RuntimePlatform.IPhonePlayer, true)]
    public void RestoreWorksOnAnApplePlatform(RuntimePlatform platform, bool restored)
    {
        Start();
        // Restore succeeds only on the Apple platform; on Linux, no-ads stays off and a message is
        // logged.
        Application.platform = platform;
        Store.Pays = true;
        PanelManager.instance.uiMain.PurchserOut.onClick.Invoke();
        Assert.Equal(restored, UnityAdsAndAdmob.isNoAds);
        if (!restored) Assert.Contains("Not supported on this platform", output.ToString());
    }
}
