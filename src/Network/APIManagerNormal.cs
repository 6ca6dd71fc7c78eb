/*
 * Sends a form POST to a named API endpoint as a coroutine and keeps retrying until it gets a
 * usable reply or the error manager asks it to stop. Each attempt shows the shared loading
 * indicator, watches for a stalled transfer, parses the reply as JSON and reads its integer
 * "status" field. Status 0, or a non-zero status that the error manager marks as personal, ends
 * the coroutine through the callback. Network errors, null JSON and other statuses first await an
 * error window and then lead to another attempt with the same form.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using V2Load;
using fentaNor;
using Data;
using SimpleJSON;

namespace Network
{
	public class APIManagerNormal : SingletonMonoBehaviour<APIManagerNormal>
	{
        /// <summary>
        /// Returns the integer in "status", or -1 when the field is absent or does not parse; for
        /// example "0" gives 0, while "abc" logs the exception and gives -1.
        /// </summary>
        int GetJsonStatus(JSONNode data)
        {
            int retval = -1;

            try
            {
                if (data["status"] != null)
                {
                    retval = Int32.Parse(data["status"]);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
            return retval;
        }

        public IEnumerator APICall(UnityAction<JSONNode> callback, WWWForm form, string APIName)
        {
			Debug.Log("<color=\"red\">Call API: " + (Util.APIURL + APIName) + "!</color>");
			WWW www = null;
			while(true)
			{
				SingletonMonoBehaviour<V2ResourceManager>.Instance.ApiShowLoading(true);

				// A request left over from a failed attempt is disposed before the next one is
				// created.
				if (www != null)
				{
					www.Dispose();
					www = null;
				}

				www = new WWW(Util.APIURL + APIName, form);

                #region -- 通信のタイムアウト処理 ここから

				bool timeout = false;

				// エラーを防ぐためwww.timeoutは使用しない！
				var startP = Time.time;
				var progress = 0f;

				// The 10 s limit counts from the last change in progress, not from the start, so a
				// slow transfer that keeps advancing never times out.
				while (!www.isDone)
				{
					if (progress != www.progress)
					{
						progress = www.progress;
						startP = Time.time;
					}

					if (Time.time - startP > 10f)
					{
						// タイムアウト発生
						SingletonMonoBehaviour<V2ResourceManager>.Instance.ApiShowLoading(false);

                        yield return StartCoroutine(SingletonMonoBehaviour<ErrorManager>.Instance.UnaspectedErrorCor(null, "00002", "通信エラーが発生しました\n電波状況を確認し再度お試しください"));

						Debug.LogError(string.Format("www error:\n{0}", www.error));

                        timeout = true;
                        break; //強制ブレーク
					}

					yield return null;
				}

				if (timeout)
				{
					//リトライ
					continue;
				}

                #endregion -- 通信のタイムアウト処理 ここまで

                #region コールバックが案件
                JSONNode jsonData = JSONNode.Parse(www.text);
				Debug.Log("www.text" + www.text);

				SingletonMonoBehaviour<V2ResourceManager>.Instance.ApiShowLoading(false);

#pragma warning disable CS0618 // 型またはメンバーが旧型式です

                if (string.IsNullOrEmpty(www.error))
                {
                    jsonData = JSONNode.Parse(www.text);
                }
#pragma warning restore CS0618 // 型またはメンバーが旧型式です


                int StatusCheck = -1;

                if (null != jsonData)
                {
                    StatusCheck = GetJsonStatus(jsonData);
                }

                // Stored before branching so the error handlers can see it; it stays -1 when the
                // reply had no readable status.
                SingletonMonoBehaviour<ErrorManager>.Instance.APIErrorCode = StatusCheck;

                if (!string.IsNullOrEmpty(www.error))
                {
                    //通信エラー発生
                    Debug.LogError(www.error);
                    string errorCode = "00005";
                    // Code 00004 is chosen when the error text contains the character '4' anywhere
                    // or the lowercase "not", as in "404 Not Found"; any other text gives 00005.
                    if (www.error.Split('4').Length > 1 || www.error.Contains("not"))
                        errorCode = "00004";
                    yield return StartCoroutine(SingletonMonoBehaviour<ErrorManager>.Instance.UnaspectedErrorCor(null, errorCode, "通信エラーが発生しました\n電波状況を確認し再度お試しください"));
                }
                else if (null == jsonData)
                {
                    // JSONが NULLの場合
                    Debug.Log("API Json NULL");
                    yield return StartCoroutine(SingletonMonoBehaviour<ErrorManager>.Instance.UnaspectedErrorCor(null, "00006", "通信エラーが発生しました\n電波状況を確n電波状況を確認し再度お試しください"));
                }
                else if (StatusCheck != 0)
                {
                    APIStatusCheckData ApiStatusCheckData = SingletonMonoBehaviour<ErrorManager>.Instance.CheckApiStatusCode(null, jsonData);
                    if (ApiStatusCheckData.isPersonalError)
                    {
                        callback(jsonData);
                        yield break;
                    }
                    else
                    {
                        yield return StartCoroutine(SingletonMonoBehaviour<ErrorManager>.Instance.InstanceWindowCor(ApiStatusCheckData.winInfo));
                    }
                }
                else
                {
                    callback(jsonData);
                    yield break;
                }
                #endregion コールバックが完了

                www.Dispose();

                // Without this flag, every failed attempt leads to another request.
                if (SingletonMonoBehaviour<ErrorManager>.Instance.needInterruptUselessCoroutine)
                {
                    yield break;
                }
            }

		}
	}
}
