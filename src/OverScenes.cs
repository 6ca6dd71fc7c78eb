/*
 * Keeps one copy of this object across scene loads: Awake makes it persistent, then destroys it if
 * another object of this type already exists.
 */
using fentaNor;
using UnityEngine;

public class OverScenes : SingletonMonoBehaviour<OverScenes>
{
    void Awake()
    {
        // シーン遷移時にこのオブジェクトが破棄されないように設定する
        DontDestroyOnLoad(this.gameObject);

        // 重複してインスタンスが生成されないように、コンポーネントのタイプを指定して、
        // シーン上にあるオブジェクトの中にすでに存在していれば、自身のオブジェクトを破棄する
        if (FindObjectsOfType(this.GetType()).Length > 1)
        {
            Destroy(this.gameObject);
        }
    }
}
