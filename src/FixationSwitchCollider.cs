using UnityEngine;

/// <summary>The switch block: it opens and closes each round, and a closed one takes no hits.</summary>
public class FixationSwitchCollider : ChunkCollider
{
    public bool isClosed;

    public void CloseAction()
    {
        mSprite.color = isClosed ? new Color(0.5f, 0.5f, 0.5f, 1f) : Color.white;
        if (!isClosed) ColorInit();
    }

    public void Switch()
    {
        isClosed = !isClosed;
        CloseAction();
    }

    public override void OnRaycast(int attack)
    {
        if (isClosed) return;
        base.OnRaycast(attack);
    }
}
