/// <summary>The loop battle panel: a level panel over an endless board.</summary>
public class UILoopBattle : UIBattle
{
    public override void ChangeLanguage()
    {
        base.ChangeLanguage();
        needChangeLanguage[6].text = mGameData.currentLanguageDic["LoopRebornTitle"];
        needChangeLanguage[7].text = mGameData.currentLanguageDic["LoopRebornContinue"];
        needChangeLanguage[8].text = mGameData.currentLanguageDic["LoopRebornReject"];
    }
}
