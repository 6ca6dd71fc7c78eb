/*
 * Turns Unity's global logger on in the editor or in debug builds and off otherwise, once when
 * this component starts.
 */
using UnityEngine;

public class LogManager : MonoBehaviour
{
    void Start()
    {
        //エディタ or デバッグ中なら、Debug.Log()を強制表示する
        if(Util.isEditor || Util.isDebug)
        {
            Debug.unityLogger.logEnabled = true;
            Debug.Log("エディタ or デバッグ なのでDebug.Log()を表示する");
        }
        else
        {
             Debug.unityLogger.logEnabled = false;
        }
    }
}
