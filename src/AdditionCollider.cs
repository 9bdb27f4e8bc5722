/*
 * A pickup that triggers when a collider enters it. It then adds one ball to the shooter, plays a
 * sound, hides its sprite and spawns a falling-ball effect at its position.
 */
using UnityEngine;

/// <summary>
/// 道具类 增加小球数
/// </summary>
public class AdditionCollider : PropBaseCollider
{
    public AdditionCollider()
    {
        
    }

    public override void Awake()
    {
        base.Awake();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // HasUsed stops a second trigger from granting another ball.
        if (HasUsed) return;
        MineTrigger(other);
    }

    public override void InitProp(int roundTime)
    {
        base.InitProp(roundTime);
        _LiveRound = roundTime;
        // This re-enables the sprite that MineTrigger hid, so a reused prop shows again.
        mSprite.enabled = true;
    }

    public override void MineTrigger(Collider2D other)
    {
        base.MineTrigger(other);
        GameController._instance.mapRoot.shootGun.AddBall2List();

        SoundManager.Instance.PlayAddBallAudio();

        
        mSprite.enabled = false;
        GameController._instance.mapRoot.AddBallFallDownEffectFunc(new Vector3(Pos_x, Pos_y, 0));
    }

    public override void HideThisCollider()
    {
        base.HideThisCollider();
    }

    public override void ShowThisCollider()
    {
        base.ShowThisCollider();
    }




}
