using UnityEngine;
using UnityEngine.UI;

/// <summary>The award tip: shows the items just granted with their counts; a click closes it.</summary>
public class UIAwardTip : BaseView
{
    public Image[] itemImages;
    public Text[] itemTexts;
    public Button closeButton;

    void Awake()
    {
        closeButton.onClick.AddListener(() => gameObject.SetActive(false));
    }

    public void ShowAward(int count, Sprite[] sprites, int[] nums)
    {
        for (int i = 0; i < itemImages.Length; i++)
        {
            itemImages[i].gameObject.SetActive(i < count);
            if (i < count)
            {
                itemImages[i].sprite = sprites[i];
                itemTexts[i].text = "x" + nums[i];
            }
        }
        gameObject.SetActive(true);
    }
}
