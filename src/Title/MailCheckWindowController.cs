/*
 * Runs the contact window on the title screen: Initialize plays an opening sound and pops the
 * window in, CallMail opens the device mail app with a prefilled message, and CloseWin fades the
 * window out and reports back through title.CancelNewUser.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using fentaNor;
using Data;
using DG.Tweening;

namespace Title
{
    public class MailCheckWindowController : MonoBehaviour
    {
        [SerializeField] private CanvasGroup main_win;

        [SerializeField] private TitleSceneManager title;
        
        /// <summary>
        /// One-shot latch for closing: cleared by Initialize and set by the first CloseWin, so
        /// later taps during the fade are ignored.
        /// </summary>
        private bool main_flag;
        
        public void Initialize()
        {
            V2Load.V2ResourceManager.Instance.GetObject( "menu_open_se" , ( UnityEngine.Object obj ) => { AudioSystem.AudioManager.Instance.PlaySe( (AudioClip)obj ); } );
            main_win.gameObject.SetActive( true );
            main_win.alpha = 0.0f;
            main_flag      = false;
            OpenCheckWin();
        }

        /// <summary>
        /// Returns true if the flag was already set; otherwise sets it and returns false, so only
        /// the first caller proceeds.
        /// </summary>
        private bool CheckFlag( ref bool flag )
        {
            if( flag ) return true;
            flag = true;
            return false;
        }
        private void OpenCheckWin()
        {
            // The first child pops from 70% to full scale over 0.2 s while the window fades in.
            Transform t = transform.GetChild( 0 );

            if ( t )
            {
                t.localScale    = new Vector3( 0.7f , 0.7f , 1.0f );
                t.DOScale( 1.0f , 0.2f );
            }
            main_win.DOFade( 1.0f , 0.2f );

        }

        public void CloseWin()
        {
            if( CheckFlag( ref main_flag ) ) return;
            V2Load.V2ResourceManager.Instance.GetObject( "cancel_se" , ( UnityEngine.Object obj ) => { AudioSystem.AudioManager.Instance.PlaySe( (AudioClip)obj ); } );
            main_win.DOFade( 0.0f , 0.35f ).OnComplete( () =>
                                                        {
                                                            title.CancelNewUser();
                                                            main_win.gameObject.SetActive( false );
                                                        } );
        }

        /// <summary>
        /// Not latched, so each tap opens the mail app again.
        /// </summary>
        public void CallMail( int num )
        {
            V2Load.V2ResourceManager.Instance.GetObject( "menu_open_se" , ( UnityEngine.Object obj ) => { AudioSystem.AudioManager.Instance.PlaySe( (AudioClip)obj ); } );

            string emailaddress = GetEmailAddress( num );
			LaunchMailApp( emailaddress );
        }
        private string GetEmailAddress( int num )
        {
            string return_text = string .Empty;

			// Numbers 1 to 3 pick a recipient; any other number gets the same address as 3.
			switch ( num )
			{
				case 1: return_text = "support-app@mail.example";
					break;
				case 2: return_text = "inquiry-b@mail.example";
					break;
				case 3: return_text = "inquiry@mail.example";
					break;
				default: return_text = "inquiry@mail.example";
					break;
			}

			return return_text;

        }

        void LaunchMailApp(string email)
		{
            string uid = SingletonMonoBehaviour<TotalDataManager>.Instance.playerdatamanager.GetPlayerUID();
            // The player UID goes into both the subject and the body so the message identifies the
            // account.
            string subject = "お問い合わせ - ID:" + uid;
            string body = "※迷惑メール対策等でドメイン指定受信をされている場合に、\nメールが正しく届かないことがございますので、\nドメイン【@mail.example】からのメールを受信できるように設定してください。\n———————————————————— はじめに以下の情報をご記入ください。\nご使用中の機種名：\n(機種･モデル名はできるだけ詳しくお書きください。)\nインストール時期:\nゲーム内のユーザー名:\nゲーム内の主人公名:\nゲーム内の誕生日:\n————————————————————\n●以下にお問い合わせ内容をご記入ください。\n\n\n\n--------------\n※以下の情報は編集しないようお願いいたします。\n端末コード: "+ SystemInfo.deviceModel + "\nOS:" + SystemInfo.operatingSystem + "\nユーザーID:  " + uid + "\nアプリバージョン:" + Util.Version + "\n\n\n";
            // Both parts are percent-encoded, so newlines, spaces, non-ASCII text and characters
            // such as & or ? cannot break the mailto query.
            body = System.Uri.EscapeDataString(body);
            subject = System.Uri.EscapeDataString(subject);
            Application.OpenURL( "mailto:" + email + "?subject=" + subject + "&body=" + body);
        }

    }
}
