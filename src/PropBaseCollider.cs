using UnityEngine;

/// <summary>A prop on the map: a ball that passes through it uses it once.</summary>
public class PropBaseCollider : BaseCollider
{
    public bool HasUsed;
    public int _LiveRound;
    public SpriteRenderer mSprite;
    public float Pos_x;
    public float Pos_y;

    public virtual void Awake()
    {
        colliderType = ColliderType.Prop;
    }

    public virtual void InitProp(int roundTime)
    {
        HasUsed = false;
    }

    public virtual void MineTrigger(Collider2D other)
    {
        HasUsed = true;
        Pos_x = transform.position.x;
        Pos_y = transform.position.y;
    }

    public override void ShowThisCollider()
    {
        base.ShowThisCollider();
        HasUsed = false;
        mSprite.enabled = true;
    }
}
