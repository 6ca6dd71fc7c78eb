/*
 * Finds the first root object in the active scene that has a PlayerRankController and starts that
 * controller's refresh, which redraws from stored data without an API call. Only the first match
 * is used, and nothing happens if no root object has the component.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LitJson;


public class PlayerRankUpdater : MonoBehaviour
{
    private Scene CurrentScene;
    private PlayerRankController controller;
    /// <summary>
    /// Playerランク初期化
    /// </summary>
    public void UpdateUserRankWithoutCallAPI()
    {
        CurrentScene = SceneManager.GetActiveScene();
        Debug.Log($"<color=yellow>ViewNowStamina  CurrentScene = {CurrentScene.name}</color>");
        var _objects = CurrentScene.GetRootGameObjects(); //シーンにあるRootObject取る
        foreach (var RootObject in _objects)
        {
            Debug.LogFormat("RootObject = {0}", RootObject.name);
            if (RootObject.GetComponent<PlayerRankController>() != null) //見つかったかどうか
            {
                controller = RootObject.GetComponent<PlayerRankController>();
                // The coroutine is started on this updater, so it runs only while this object
                // stays active.
                StartCoroutine(controller.UpdateUserRankShortNotCallAPI()); //そのObjにアタッチしてるRankUpdaterでUserRank等更新
                break;
            }
        }
    }
}
