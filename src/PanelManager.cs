/*
 * Builds one instance of every panel type at start-up and tracks which of them are open in a list
 * used as a stack, whose last element is the top. Each panel comes from a prefab under Resources
 * whose name matches the panel's class name, and starts hidden, so a panel appears only through
 * OpenPanel or its own code. The static instance is set in Awake for other scripts to reach the
 * panels.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>The panels' base script.</summary>
public class BaseView : MonoBehaviour
{
}

/// <summary>
/// Builds one panel of each kind under the Canvas from its layout and keeps the stack of open
/// panels: opening a panel already in the stack closes those above it; otherwise it is pushed.
/// </summary>
public class PanelManager : MonoBehaviour
{
    public static PanelManager instance;

    public UIMain uiMain;
    public UIBattle uiBattle;
    public UIH_Battle uIH_Battle;
    public UILoopBattle uILoopBattle;
    public UISetting uiSetting;
    public UISettlement uiSettlement;
    public UIShopPanel uIShopPanel;
    public UILoopResult uILoopResult;
    public UIH_BattleResult uIH_BattleResult;
    public UIAwardTip uiAwardTip;

    /// <summary>
    /// Compared by reference through IndexOf; a panel is added only when absent, so it appears at
    /// most once.
    /// </summary>
    readonly List<BaseView> stack = new List<BaseView>();

    void Awake()
    {
        instance = this;
        uiMain = Load<UIMain>();
        uiBattle = Load<UIBattle>();
        uIH_Battle = Load<UIH_Battle>();
        uILoopBattle = Load<UILoopBattle>();
        uiSetting = Load<UISetting>();
        uiSettlement = Load<UISettlement>();
        uIShopPanel = Load<UIShopPanel>();
        uILoopResult = Load<UILoopResult>();
        uIH_BattleResult = Load<UIH_BattleResult>();
        uiAwardTip = Load<UIAwardTip>();
    }

    T Load<T>() where T : BaseView
    {
        string name = typeof(T).Name;
        // For example, Load<UIMain>() instantiates the prefab at Prefab/UI/UIMain.
        GameObject go = Instantiate(Resources.Load<GameObject>("Prefab/UI/" + name), Vector3.zero, Quaternion.identity) as GameObject;
        go.name = name;
        go.transform.SetParent(transform, false);
        go.SetActive(false);
        return go.GetComponent<T>();
    }

    public void OpenPanel(BaseView panel)
    {
        // With the stack [main, battle, setting], opening battle finds index 1 and closes setting.
        // Opening the top panel again closes nothing.
        int index = stack.IndexOf(panel);
        if (index >= 0)
        {
            while (stack.Count > index + 1) CloseCurrentPanel();
        }
        else
        {
            stack.Add(panel);
        }
        panel.gameObject.SetActive(true);
    }

    public void CloseCurrentPanel()
    {
        // Closing with nothing open does nothing.
        if (stack.Count == 0) return;
        BaseView top = stack[stack.Count - 1];
        stack.RemoveAt(stack.Count - 1);
        top.gameObject.SetActive(false);
    }

    /// <summary>
    /// Keeps only the panel pushed first.
    /// </summary>
    public void CloseSomePanel()
    {
        while (stack.Count > 1) CloseCurrentPanel();
    }
}
