/*
 * Persists across scene loads. LoadScene clears GlobalConst.IsReady and loads the scene named by
 * GlobalConst.SceneName. For the game scene it then checks once per frame until IsReady is set and
 * calls GameController.StartFromLoading.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 加载 GlobalConst.SceneName；游戏场景在 GlobalConst.IsReady 之后调用 GameController.StartFromLoading。
/// </summary>
public class LoadingPage : MonoSingletonBase<LoadingPage>
{
    public override void Init()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void LoadScene()
    {
        // Stops a wait left over from an earlier load, so only one coroutine calls
        // StartFromLoading.
        StopCoroutine("WaitForReady");
        GlobalConst.IsReady = false;
        SceneType sceneType = GlobalConst.SceneName;
        SceneManager.LoadScene(sceneType.ToString());
        if (sceneType == SceneType.GameScene)
        {
            StartCoroutine("WaitForReady");
        }
    }

    IEnumerator WaitForReady()
    {
        while (!GlobalConst.IsReady)
        {
            yield return null;
        }
        GameController.Instance.StartFromLoading();
    }
}
