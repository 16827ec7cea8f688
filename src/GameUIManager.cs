/*
 * Keeps the game scene's UI modules, which are child objects found by their UISceneModuleType
 * name, and tracks which one is on top so the Android back key reaches it. Init moves the back-key
 * subscription from the previous scene's manager to this one, initializes and hides every child
 * box, then shows the HUD. shownList is ordered by open time: SetOnScreen moves a box to the end,
 * HideModule drops it, and CurrentModule prunes closed entries while walking down from the top.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏场景的界面管理：各模块是它的子物体，名字即 UISceneModuleType 成员名。
/// 最后打开且仍在显示的模块接收安卓返回键。
/// </summary>
public class GameUIManager : MonoBehaviour
{
    public static GameUIManager Instance;

    // 上一个订阅了返回键的管理器（场景重载后旧的已销毁，要先退订）
    private static GameUIManager backKeyOwner;

    // 按打开顺序记录的模块，末尾是最上层
    private List<UIBoxBase> shownList = new List<UIBoxBase>();

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 初始化所有子模块并隐藏，然后显示 GamePlayerUI。必须在 PlayerSkillControllor.Init 之后调用。
    /// </summary>
    public void Init()
    {
        shownList.Clear();

        PublicSceneObject publicSceneObject = MonoSingletonBase<PublicSceneObject>.Instance;
        // ReferenceEquals skips Unity's overloaded null check, so a manager destroyed by a scene
        // reload still counts as non-null here and its handler is removed.
        if (!ReferenceEquals(backKeyOwner, null))
        {
            publicSceneObject.AndroidBackKeyEvent -= backKeyOwner.OnAndroidBackKey;
        }
        publicSceneObject.AndroidBackKeyEvent += OnAndroidBackKey;
        backKeyOwner = this;
        // 游戏场景接收返回键；新手引导和Boss对话期间由 PlayerController / GamePlayerUIControllor 关闭
        publicSceneObject.IsReceiveAndroidBackKeyEvent = true;

        UIBoxBase[] boxes = GetComponentsInChildren<UIBoxBase>(true);
        // Two passes: every box's Init runs before any box's Hide, so a Hide that reaches another
        // box through its Instance finds that Instance already set.
        for (int i = 0; i < boxes.Length; i++)
        {
            boxes[i].Init();
        }
        for (int i = 0; i < boxes.Length; i++)
        {
            boxes[i].Hide();
        }

        ShowModule(UISceneModuleType.GamePlayerUI);
    }

    public void ShowModule(UISceneModuleType type)
    {
        UIBoxBase box = GetModule(type);
        box.Show();
    }

    /// <summary>
    /// 模块已经关闭时（例如 GamePlayerUIControllor.Hide 先关闭自己再调用这里）只更新记录。
    /// </summary>
    public void HideModule(UISceneModuleType type)
    {
        UIBoxBase box = GetModule(type);
        if (box.gameObject.activeSelf)
        {
            box.Hide();
        }
        shownList.Remove(box);
    }

    /// <summary>
    /// 记为最上层的模块（UIBoxBase.Show 调用）。
    /// </summary>
    public void SetOnScreen(UIBoxBase box)
    {
        shownList.Remove(box);
        shownList.Add(box);
    }

    /// <summary>
    /// 屏幕最上层的模块：最后打开且仍在显示的那个，没有则为 null。
    /// </summary>
    public UIBoxBase CurrentModule
    {
        get
        {
            // Walks from the top down. An entry no longer active in the hierarchy was closed
            // without HideModule, so it is removed and the next one below is tried.
            for (int i = shownList.Count - 1; i >= 0; i--)
            {
                if (shownList[i].gameObject.activeInHierarchy)
                {
                    return shownList[i];
                }
                shownList.RemoveAt(i);
            }
            return null;
        }
    }

    private UIBoxBase GetModule(UISceneModuleType type)
    {
        Transform child = transform.Find(type.ToString());
        return child.GetComponent<UIBoxBase>();
    }

    private void OnAndroidBackKey()
    {
        UIBoxBase box = CurrentModule;
        if (box != null)
        {
            box.Back();
        }
    }
}
