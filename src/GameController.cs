using UnityEngine;

/// <summary>
/// The start: creates the game's managers, the map with its walls and the Canvas with its panels,
/// then opens the main screen.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController _instance;

    public MapRoot mapRoot;
    public PanelManager pm;
    public Purchaser purchaser;
    public LogicScheduler mLogicScheduler;
    public CollisionControllerTest _CollisionController;

    void Awake()
    {
        _instance = this;
        gameObject.AddComponent<DataManager>();
        gameObject.AddComponent<LoopManager>();
        purchaser = gameObject.AddComponent<Purchaser>();
        mLogicScheduler = gameObject.AddComponent<LogicScheduler>();
        _CollisionController = gameObject.AddComponent<CollisionControllerTest>();
        gameObject.AddComponent<InputManager>();
        gameObject.AddComponent<SoundManager>();
        gameObject.AddComponent<UnityAdsAndAdmob>();

        // The board spans world x 0 to 5.2; the balls rest on y 0.75.
        GameObject map = new GameObject("MapRoot");
        map.transform.position = new Vector3(2.6f, 0f, 0f);
        Wall(map, "WallLeft", -3.1f, 6.5f, 1f, 16f);
        Wall(map, "WallRight", 3.1f, 6.5f, 1f, 16f);
        Wall(map, "WallTop", 0f, 13.2f, 7.2f, 1f);
        Wall(map, "WallButtom", 0f, 0.15f, 7.2f, 1f);
        GameObject queue = new GameObject("QueueObj");
        queue.AddComponent<MeshRenderer>();
        queue.transform.SetParent(map.transform, false);
        map.AddComponent<LevelBuilder>();
        map.AddComponent<ShootGun>();
        mapRoot = map.AddComponent<MapRoot>();
        mapRoot.QueueObj = queue;

        GameObject canvas = new GameObject("Canvas");
        pm = canvas.AddComponent<PanelManager>();
    }

    static void Wall(GameObject map, string name, float x, float y, float width, float height)
    {
        GameObject wall = new GameObject(name);
        wall.layer = 13;
        wall.AddComponent<BoxCollider2D>();
        wall.transform.SetParent(map.transform, false);
        wall.transform.localPosition = new Vector3(x, y, 0f);
        wall.transform.localScale = new Vector3(width, height, 1f);
    }

    void Start()
    {
        StartGame();
    }

    /// <summary>The player sends this when the program ends; the profile is saved then.</summary>
    void OnApplicationQuit()
    {
        DataManager.SavePlayerDataNormal();
    }

    public void StartGame()
    {
        mGameData.OnBattle = false;
        pm.OpenPanel(pm.uiMain);
    }

    public void OpenUIBattle() { pm.OpenPanel(pm.uiBattle); }
    public void OpenUIH_Battle() { pm.OpenPanel(pm.uIH_Battle); }
    public void OpenUILoopBattle() { pm.OpenPanel(pm.uILoopBattle); }
    public void OpenUISettlement() { pm.OpenPanel(pm.uiSettlement); }
    public void OpenUISetting() { pm.OpenPanel(pm.uiSetting); }
    public void OpenUIShop() { pm.OpenPanel(pm.uIShopPanel); }

    /// <summary>Shows the first count items with their numbers on the award tip.</summary>
    public void OpenUIAwardTip(int count, Sprite[] sprites, int[] nums)
    {
        pm.uiAwardTip.ShowAward(count, sprites, nums);
    }
}
