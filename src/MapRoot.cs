using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The board: its blocks and props, the rounds of a battle and how a run ends. After the last
/// ball of a round lands every block moves one row down; a block at the bottom loses the run, and
/// no block left wins it (not in loop mode, where each round brings a new top row).
/// </summary>
public class MapRoot : MonoBehaviour
{
    /// <summary>A block at this local y or above is over the board and hidden.</summary>
    public const float TopY = 13f;
    const int TopRow = 17;

    public LevelBuilder levelBuilder;
    public ShootGun shootGun;
    public GameObject QueueObj;
    public List<BaseCollider> BaseColliders = new List<BaseCollider>();
    public bool _IsDie;
    public int CountReborn = 1;
    public int diamondCount;
    int loopRound;

    void Awake()
    {
        levelBuilder = GetComponent<LevelBuilder>();
        shootGun = GetComponent<ShootGun>();
    }

    /// <summary>The battle runs: the board is shown and time goes on.</summary>
    public void OnBattle()
    {
        _IsDie = false;
        Time.timeScale = 1f;
    }

    public void ClearColliders()
    {
        foreach (BaseCollider c in BaseColliders) Destroy(c.gameObject);
        BaseColliders.Clear();
        diamondCount = 0;
    }

    IEnumerable<ChunkCollider> LiveChunks()
    {
        return BaseColliders.OfType<ChunkCollider>().Where(c => !c.isDestory);
    }

    /// <summary>One shown block, picked at random, becomes a diamond block.</summary>
    public void ShowDiamond()
    {
        List<ChunkCollider> shown = LiveChunks().Where(c => !c.isDiamond && c.gameObject.activeSelf && !(c is FixationSwitchCollider)).ToList();
        if (shown.Count == 0) return;
        ChunkCollider chunk = shown[Random.Range(0, shown.Count)];
        chunk.isDiamond = true;
        chunk.mSprite.sprite = Resources.Load<Sprite>("Prefab/Textures/diamond");
        chunk.ColorInit();
    }

    /// <summary>Called by ShootGun when the last ball of a round has landed.</summary>
    public void RoundEnd()
    {
        foreach (BaseCollider c in BaseColliders.Where(c => !c.isDestory))
        {
            c.transform.localPosition -= new Vector3(0f, LevelBuilder.CellSize, 0f);
            PropBaseCollider prop = c as PropBaseCollider;
            if (prop != null && (prop.HasUsed || c.transform.localPosition.y < LevelBuilder.BottomRowY - 0.01f))
            {
                c.isDestory = true;
                c.HideThisCollider();
            }
            else if (c.transform.localPosition.y < TopY)
            {
                c.ShowThisCollider();
            }
            FixationSwitchCollider sw = c as FixationSwitchCollider;
            if (sw != null) sw.Switch();
        }
        if (mGameData.mGameModel == GameModel.C_Battle)
        {
            AddLoopRow(TopRow);
        }

        if (LiveChunks().Any(c => c.transform.localPosition.y < LevelBuilder.BottomRowY + 0.01f))
        {
            _IsDie = true;
            mGameData.OnBattle = false;
            if (CountReborn > 0)
            {
                GameController._instance.OpenUISettlement();
                PanelManager.instance.uiSettlement.ShowRebornPanel();
            }
            else
            {
                PanelManager.instance.uiSettlement.ShowFailPlane();
            }
        }
        else if (!LiveChunks().Any() && mGameData.mGameModel != GameModel.C_Battle)
        {
            mGameData.OnBattle = false;
            if (mGameData.mGameModel == GameModel.LevelBattle)
            {
                PanelManager.instance.uiSettlement.ShowSuccessPlane();
            }
            else
            {
                PanelManager.instance.uIH_BattleResult.ShowResult();
            }
        }
    }

    /// <summary>After a finished revive video: the two lowest rows of blocks are cleared and play goes on.</summary>
    public void Reborn()
    {
        CountReborn--;
        _IsDie = false;
        foreach (ChunkCollider c in LiveChunks().Where(c => c.transform.localPosition.y < LevelBuilder.BottomRowY + LevelBuilder.CellSize * 2 - 0.01f).ToList())
        {
            c.isDestory = true;
            c.HideThisCollider();
        }
        mGameData.OnBattle = true;
    }

    /// <summary>Loop mode: an endless board that starts with three rows.</summary>
    public void initLoopModel()
    {
        ClearColliders();
        loopRound = 0;
        for (int row = TopRow - 2; row <= TopRow; row++) AddLoopRow(row);
    }

    /// <summary>A row picked by weight from loopBattleDic, its blocks' points from loopDurabilityDic.</summary>
    void AddLoopRow(int row)
    {
        loopRound++;
        int total = mGameData.loopBattleDic.Values.Sum(l => l.weight);
        int pick = Random.Range(0, total);
        LoopBattle chosen = null;
        foreach (LoopBattle loop in mGameData.loopBattleDic.Values)
        {
            chosen = loop;
            if (pick < loop.weight) break;
            pick -= loop.weight;
        }
        int durability = mGameData.loopDurabilityDic.Where(d => int.Parse(d.Key) <= loopRound).OrderBy(d => int.Parse(d.Key)).Select(d => d.Value).LastOrDefault();
        levelBuilder.LoadRow(Resources.Load<TextAsset>("Levels/Loop/" + chosen.ID).text, row, System.Math.Max(1, durability));
    }

    /// <summary>Balls and counters back to the start of the run.</summary>
    public void ResetMapObj()
    {
        _IsDie = false;
        CountReborn = 1;
        diamondCount = 0;
        shootGun.InitBallList(mGameData.mGameModel == GameModel.LevelBattle ? mGameData.initballNum : 60);
    }

    /// <summary>Hides what marks a lost run.</summary>
    public void HideAnim()
    {
        _IsDie = false;
    }

    /// <summary>The map is emptied and the battle ends.</summary>
    public void GoLevelHome()
    {
        mGameData.OnBattle = false;
        shootGun.StopShooting();
        ClearColliders();
        DesPreview();
        CountReborn = 1;
        _IsDie = false;
    }

    /// <summary>Takes the aim preview off the board.</summary>
    public void DesPreview()
    {
        shootGun.HideAim();
    }

    public void AddSmallBallInRound(int count)
    {
        for (int i = 0; i < count; i++) shootGun.AddBall2List();
        mGameData.currentPlusCount = 0;
        GameController._instance.mapRoot.BattlePanel().ShowBallCount(mGameData.dropPoint, shootGun.ballNum, true);
    }

    /// <summary>The battle panel of the mode in play.</summary>
    public UIBattle BattlePanel()
    {
        if (mGameData.mGameModel == GameModel.H_Battle) return PanelManager.instance.uIH_Battle;
        if (mGameData.mGameModel == GameModel.C_Battle) return PanelManager.instance.uILoopBattle;
        return PanelManager.instance.uiBattle;
    }

    /// <summary>The ball a prop has just added falls from the prop to the ball line.</summary>
    public void AddBallFallDownEffectFunc(Vector3 position)
    {
        shootGun.DropNewBall(position);
    }
}
