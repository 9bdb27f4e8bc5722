/*
 * Shows a rotating image ad. LoadReques fetches a JSON array where each entry pairs an image
 * address ("a") with a store address ("b"), and queues the image addresses. Update starts one
 * image download per frame. LoadImg turns each downloaded image into a sprite and records its
 * store address at the same index. Once every expected image has either arrived or failed, Update
 * cycles the sprites every four seconds, and a click opens the store address of the sprite on
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Networking;
using SimpleJson;
using System.Collections.Generic;

public class ImageWWWTest : MonoBehaviour
{
    private Button btn;
    private Image mimage;

    /// <summary>
    /// Sprites in the order their downloads finished, which need not match the order of the
    /// response.
    /// </summary>
    List<Sprite> SpriteList = new List<Sprite>();
    // The store address of each sprite in SpriteList, at the same index, as downloads finish in any order.
    List<string> SpriteUrls = new List<string>();
    /// <summary>
    /// Parallel lists in response order. A finished image address is found in ImagesUrls, and its
    /// store address is read from appstreUrls at the same index.
    /// </summary>
    List<string> appstreUrls = new List<string>();
    List<string> ImagesUrls = new List<string>();
    Queue<string> ImageQueue = new Queue<string>();
    /// <summary>
    /// Number of images still expected. It starts at the length of the response and drops by one
    /// for each failed download.
    /// </summary>
    private int ImageCount;
    /// <summary>
    /// Number of successful downloads. Rotation starts when this reaches ImageCount.
    /// </summary>
    private int CurrentImageDown;
    private UnityWebRequest www;
    private bool requestSuccess;
    private bool isLoopShow;
    /// <summary>
    /// Index into both SpriteList and SpriteUrls of the sprite being shown.
    /// </summary>
    private int CurrentLoopIndex;
    /// <summary>
    /// Seconds the current sprite has been on screen.
    /// </summary>
    private float ShowTime;

    void Awake()
    {
        btn = GetComponent<Button>();
        mimage = GetComponent<Image>();
        btn.onClick.AddListener(() => Application.OpenURL(SpriteUrls[CurrentLoopIndex]));
    }

    void Start()
    {
        StartCoroutine(LoadReques());
    }

    void Update()
    {
        // Only one address is dequeued per frame, so downloads start a frame apart and can
        // overlap.
        if (ImageQueue.Count > 0)
        {
            StartCoroutine(LoadImg(ImageQueue.Dequeue()));
        }
        if (isLoopShow)
        {
            if (SpriteList.Count > 0)
            {
                mimage.sprite = SpriteList[CurrentLoopIndex];
                ShowTime += Time.unscaledDeltaTime;
                // Unscaled time keeps the rotation going when Time.timeScale is 0. With 3 sprites
                // the index runs 0, 1, 2, 0, changing every 4 seconds.
                if (ShowTime >= 4)
                {
                    ShowTime = 0;
                    CurrentLoopIndex++;
                    if (CurrentLoopIndex > SpriteList.Count - 1)
                    {
                        CurrentLoopIndex = 0;
                    }
                }
            }
        }
    }

    void OnEnable()
    {
        // When the object is re-enabled, rotation resumes only if every success has a sprite, at
        // least one exists, and no downloads are still pending.
        if (SpriteList.Count == CurrentImageDown)
        {
            if (SpriteList.Count != 0)
            {
                if (CurrentImageDown == ImageCount)
                {
                    isLoopShow = true;
                    mimage.enabled = true;
                }
                else
                {
                    isLoopShow = false;
                }
            }
        }
    }

    public void ShowPushADS()
    {
    }

    IEnumerator LoadReques()
    {
        appstreUrls.Clear();
        ImagesUrls.Clear();
        SpriteList.Clear();
        SpriteUrls.Clear();
        ImageCount = 0;
        CurrentImageDown = 0;
        www = UnityWebRequest.Get("http://ads.example/ad_info?gameId=YOUR_GAME_ID");
        yield return www.Send();
        if (www.isError)
        {

        }
        else
        {
            if (www.downloadHandler.text != null)
            {
                // Expects a top-level JSON array of objects that each carry "a" and "b".
                JsonArray json = SimpleJson.SimpleJson.DeserializeObject<JsonArray>(www.downloadHandler.text);
                for (int i = 0; i < json.Count; i++)
                {
                    JsonObject obj = json[i] as JsonObject;
                    appstreUrls.Add(obj.GetString("b"));
                    ImagesUrls.Add(obj.GetString("a"));
                    //在队列中添加图片的地址顺序
                    ImageQueue.Enqueue(obj.GetString("a"));
                }
                ImageCount = json.Count;
            }
        }       
    }

    IEnumerator LoadImg(string Url)
    {
        UnityWebRequest www = UnityWebRequest.Get(Url);

        yield return www.Send();
        if (www.isError)
        {
            Debug.Log("ImageERROR " + www.error);
            // A picture that can't be had leaves the count, so the others still take turns.
            ImageCount--;
            // Example: 3 expected, 2 loaded, then the third fails, so ImageCount becomes 2 and
            // matches. The non-zero check keeps rotation off when nothing loaded.
            if (CurrentImageDown == ImageCount && CurrentImageDown != 0)
            {
                isLoopShow = true;
                mimage.enabled = true;
            }
        }
        else
        {
            byte[] bytes = www.downloadHandler.data;
            //载入图片  
            Texture2D texture2D = new Texture2D(128, 128);
            texture2D.LoadImage(bytes);
            LoopImageADS(texture2D);
            // Appended right after LoopImageADS appends the sprite, so both lists share the index.
            // IndexOf returns the first match, so a repeated image address maps to its first store
            // address.
            SpriteUrls.Add(appstreUrls[ImagesUrls.IndexOf(Url)]);
            CurrentImageDown++;
            // Until the last expected image arrives, rotation stays off, and each new sprite is
            // simply shown by LoopImageADS.
            if (CurrentImageDown == ImageCount)
            {
                isLoopShow = true;
                mimage.enabled = true;
            }
            else
            {
                isLoopShow = false;
            }
        }
    }

    void LoopImageADS(Texture2D texture2D)
    {
        // Pivot is the bottom-left corner, and 0.01 pixels per unit makes each pixel 100 world
        // units.
        Sprite sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), Vector2.zero, 0.01f);
        mimage.sprite = sprite;
        SpriteList.Add(sprite);
    }
}
