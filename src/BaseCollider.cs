using UnityEngine;

/// <summary>What the map holds: a block or a prop. A broken one is hidden, not destroyed, so a restart can put it back.</summary>
public class BaseCollider : MonoBehaviour
{
    public bool isDestory;
    public ColliderType colliderType;
    public Vector3 startLocalPosition;

    public void ReSetingLocalPosition()
    {
        transform.localPosition = startLocalPosition;
    }

    public virtual void ShowThisCollider()
    {
        gameObject.SetActive(true);
    }

    public virtual void HideThisCollider()
    {
        gameObject.SetActive(false);
    }
}

/// <summary>A block: loses the ball's attack per hit and breaks at zero.</summary>
public class ChunkCollider : BaseCollider
{
    public bool isDiamond;
    public SpriteRenderer mSprite;
    public TextMesh scoreText;
    public int TotalScore;
    protected int score;

    public void initChunk(int value)
    {
        TotalScore = value;
        score = value;
        colliderType = ColliderType.Chunk;
        scoreText.text = score.ToString();
        ColorInit();
    }

    public void ColorInit()
    {
        // Blocks warm from green to red as their points rise.
        float heat = Mathf.Clamp(score / 30f, 0f, 1f);
        mSprite.color = isDiamond ? new Color(0.4f, 0.8f, 1f, 1f) : new Color(heat, 1f - heat * 0.7f, 0.3f, 1f);
    }

    public virtual void OnRaycast(int attack)
    {
        if (isDestory) return;
        score -= attack;
        mGameData.CurrentScore += attack;
        scoreText.text = score.ToString();
        ColorInit();
        if (score <= 0)
        {
            isDestory = true;
            if (isDiamond) GameController._instance.mapRoot.diamondCount++;
            HideThisCollider();
        }
    }
}
