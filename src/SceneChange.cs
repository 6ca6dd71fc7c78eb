/*
 * Loads a scene derived from a button's name when it is clicked: Start registers OnClick on the
 * button, and OnClick sets SceneChanging and hands the name to LoadSceneDataManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Data;

public class SceneChange : MonoBehaviour
{
    public Button button;
    public bool SceneChanging = false;
    private string s;

    void OnClick()
    {
        SceneChanging = true;
        s = button.ToString();
        Debug.Log("button.ToString();：" + button.ToString());
        // Drops the last 30 characters of the button's string form and uses the rest as the scene
        // name; a string shorter than 30 characters makes Remove throw.
        s = s.Remove(s.Length - 30, 30);
        LoadSceneDataManager.Instance.LoadScene(s);//把SceneChange掛到Prefab上的button
    }

    // Use this for initialization
    void Start ()
    {
        SceneChanging = false;
        Button btn = button.GetComponent<Button>();
        btn.onClick.AddListener(OnClick);
    }
}
