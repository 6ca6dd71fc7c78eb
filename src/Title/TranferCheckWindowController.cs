/*
 * Drives the account-transfer dialog on the title screen. The player enters a transfer ID and
 * password, the pair is checked locally, and it is then sent to the server together with a newly
 * generated device ID. On success, the returned IDs are saved to PlayerPrefs and TitleSceneManager
 * marks the tutorials done. Four CanvasGroups are switched and faded with DOTween. main_flag
 * blocks the button handlers while a transition runs and is released in the OnComplete of the fade
 * that ends it. Initialize resets the windows and the flag.
 */
using DG.Tweening;
using LitJson;
using Network;
using SimpleJSON;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using fentaNor ;
using Data;
using AudioSystem;
using V2Load;

namespace Title
{
	public class TranferCheckWindowController : MonoBehaviour
	{
		[SerializeField] private CanvasGroup main_win = null;
		[SerializeField] private CanvasGroup check_win = null;
		[SerializeField] private CanvasGroup end_win = null;
		[SerializeField] private CanvasGroup error_win = null;

		[SerializeField] private TitleSceneManager title = null;

		/// <summary>
		/// The device ID generated for the current request, kept so the callback stores the same ID
		/// that was sent.
		/// </summary>
		private string transferDiD = null;

		[SerializeField] private InputField transfer_id_input = null;
		[SerializeField] private InputField transfer_password_input = null;

		//防止多次点同一个按钮
		private bool main_flag = false;
		/// <summary>
		/// Any of these characters in either field makes CheckString report an error.
		/// </summary>
		readonly char[] cantUseLetters = new char[]{'(', ')', '#', '$', '%', '&', '!', '?', '/', '.', ',', '-', ';', ':', '_', ']', '[', '}', '{', '@', '"', ' ', '\\'};

		//全初始化
		public void Initialize()
		{
			//播放特定SE
			V2ResourceManager.Instance.GetObject ("menu_open_se", (obj) => {
				AudioManager.Instance.PlaySe (obj as AudioClip);
			});
			main_win.gameObject.SetActive (true);
			check_win.gameObject.SetActive (true);
			end_win.gameObject.SetActive (false);
			error_win.gameObject.SetActive (false);
			main_win.alpha = 0;
			check_win.alpha = 1;
			end_win.alpha = 0;
			error_win.alpha = 0;
			//防止连按
			main_flag=false;
			//第一次赋值
			OpenMainWin ();
		}
		//动作通用
		private bool CheckFlag(ref bool flag)
		{
			// If an action is running, returns true; otherwise it claims the flag and returns
			// false. The first tap goes through and repeats are dropped until a fade callback
			// resets the flag.
			if (flag)
				return true;
			flag = true;
			return false;
		}

		private void OpenMainWin()
		{
			// Child 0 grows from 70% to full size over 0.2 s as the window opens.
			Transform t = this.transform.GetChild (0);
			if (t)
			{
				t.localScale = new Vector3 (0.7f, 0.7f, 1);
				t.DOScale (1, 0.2f);
			}
			//打开发送入力页面
			main_win.DOFade (1, 0.2f);
			// Passing true only clears the fields, because Initialize already made check_win
			// visible.
			OpenCheckWin (true);
		}


		//关闭按钮
		public void CloseWin()
		{
			if (CheckFlag( ref main_flag))
				return;
			
			//播放特定SE
			V2ResourceManager.Instance.GetObject ("cancel_se", (obj) => {
				AudioManager.Instance.PlaySe (obj as AudioClip);
			});
			// main_flag is not released here; the dialog is deactivated after the fade and
			// title.CancelNewUser is called.
			main_win.DOFade(0,0.35f).OnComplete(() => {
				//关闭
				title.CancelNewUser();
				main_win.gameObject.SetActive(false);
			});
		}

		//打开用户名和密码入力页面
		private void OpenCheckWin(bool isFromMain = false)
		{
			transfer_id_input.text = string.Empty;
			transfer_password_input.text = string.Empty;
			// Coming back from the error window, check_win fades in again and its OnComplete frees
			// main_flag.
			if (!isFromMain) {
				check_win.gameObject.SetActive (true);
				check_win.alpha = 0;
				check_win.DOFade (1, 0.45f).SetDelay (0.3f).OnComplete (() => {
					main_flag = false;
				});
			}
		}

		//点击测试有无问题
		public void TryTestTransferIDAndPassword()
		{
			if (CheckFlag( ref main_flag))
				return;

			//播放特定SE
			V2ResourceManager.Instance.GetObject ("tap_small_se", (obj) => {
				AudioManager.Instance.PlaySe (obj as AudioClip);
			});
			// CheckString returns true on error, so a bad entry opens the error window without a
			// network call; check_win fades out in both cases.
			bool isError = CheckString (transfer_id_input.text, transfer_password_input.text);
			if (isError ) {
				//错误的话
				OpenErroWin();
			} else {
				//正确的场合
				SendTransferApi();
			}
            check_win.DOFade(0, 0.5f).OnComplete(() => {
				check_win.gameObject.SetActive(false);
			});
		}

		//重新生成did并且调用api
		private void SendTransferApi()
		{
			WWWForm form = new WWWForm();
			JsonData jd = new JsonData();
			// Each attempt gets a fresh device ID sent as did, while the ID, password and OS
			// number go together as JSON in params.
			transferDiD = TitleSceneManager.Instance.DIDGenerate();
			form.AddField("did", transferDiD);
			jd["transferId"] = transfer_id_input.text;
			jd["transferPw"] = transfer_password_input.text;
			jd ["os"] = TotalDataManager.Instance.playerdatamanager.GetOSNumber ();
			form.AddField("params", jd.ToJson());

            Debug.Log("did:" + transferDiD);
            Debug.Log("transferId:" + transfer_id_input.text);
            Debug.Log("os： " + TotalDataManager.Instance.playerdatamanager.GetOSNumber());

            StartCoroutine(CallTransferAPI(form));
		}

		//同步登陆账号
		private IEnumerator CallTransferAPI(WWWForm form)
		{
			yield return StartCoroutine(APIManagerNormal.Instance.APICall(TransferAPICallback, form, "transferAPI"));
		}

		//获取transferId和friendId(获得存储在远端的数据)
		public void TransferAPICallback(JSONNode data)
		{
			string transferId = (string)data["issued"]["transferId"];
			string friendId = (string)data["issued"]["friendId"];

			// Fails only if both IDs are empty or the error manager holds a nonzero code; an empty
			// transferId with a non-empty friendId still passes.
			if (string.IsNullOrEmpty(transferId+friendId) 
				|| ErrorManager.Instance.APIErrorCode != 0)
			{
				//出错
				Debug.Log("get_transferId：" + transferId);
				Debug.Log("get_friendId" + friendId);
				OpenErroWin(); 
			}
			else
			{
				//更新游戏数据,保存到本地
				TotalDataManager.Instance.playerdatamanager.SetPlayerDID(transferDiD);
				PlayerPrefs.SetString("Title_transferId", transferId);
				PlayerPrefs.SetString("Home_frendId", friendId);
				PlayerPrefs.DeleteKey("Home_bgId");
				PlayerPrefs.Save();
				//跳过初期剧情和强制操作
				TitleSceneManager.Instance.SetAllTutorialDone();
				//转搬成功
				OpenEndWin();
			}
		}
		//是否不含有特殊文字(true:有特殊字符)
		private bool CheckString(params string[] str){
			// Each string in turn is an error if it is shorter than 6 characters or contains a
			// forbidden character. For example, abc12 fails on length, abc def fails on the space,
			// and abcdef passes.
			foreach (string s in str) {
				//长度小于6的话
				if (s != null && s.Length < 6)
				{
					return true;
				}

				foreach (var i in s)
				{
					foreach (var j in cantUseLetters)
					{
						if (i == j)
						{
						return true;
						}
					}
				}

				if (string.IsNullOrEmpty(s))
				{
					return true;
				}
			}
			return false;

		}
		/// <summary>
		/// Fades in after a 0.4 s delay and frees main_flag when done, so ReturnToCheckWin can be
		/// pressed.
		/// </summary>
		private void OpenErroWin()
		{
			error_win.gameObject.SetActive( true);
			error_win.alpha = 0;
			//渐变打开
			error_win.DOFade( 1, 0.3f).SetDelay(0.4f).OnComplete(() => {

				main_flag = false;
			});
		}

		//返回input页面
		public void ReturnToCheckWin ()
		{
			// The check window fades back in while the error window fades out; the check window's
			// fade releases main_flag.
			if (CheckFlag (ref main_flag))
				return;

			//播放特定SE
			V2ResourceManager.Instance.GetObject ("cancel_se", (obj) => {
				AudioManager.Instance.PlaySe (obj as AudioClip);
			});
			OpenCheckWin ();

			error_win.DOFade (0, 0.35f).OnComplete (() => {
				error_win.gameObject.SetActive(false);
			});
		}

		//转搬成功页面打开
		private void OpenEndWin()
		{
			// main_flag is freed once the window has faded in, so a later CloseWin is accepted.
			end_win.gameObject.SetActive(true);
			end_win.alpha = 0;
			end_win.DOFade(1, 0.55f).SetDelay(0.4f).OnComplete(() =>
				{
					main_flag = false;
				});
		}
	}
}
