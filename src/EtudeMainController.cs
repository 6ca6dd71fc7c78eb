/*
 * Posts a form with a uid and an empty JSON params field to a list endpoint when the scene starts.
 * It parses the reply with SimpleJSON and logs both the whole result and the first entry of
 * list.episodes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class EtudeMainController : MonoBehaviour
{



    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(g1List_get());
    }
    private IEnumerator g1List_get()
    {
        string URL = "http://203.0.113.10/index.php/game/g1ListAPI";
        var data = new WWWForm();
        data.AddField("uid", "<UID>");
        data.AddField("params", "{}");
        var API_response = new WWW(URL, data);
        // Yielding the WWW object resumes the coroutine once the request completes, so its text is
        // ready to parse.
        yield return API_response;

        var resultJson = JSONNode.Parse(API_response.text);
        Debug.Log(resultJson);
        var list = resultJson["list"]["episodes"][0];
        Debug.Log(list);
    }
}
