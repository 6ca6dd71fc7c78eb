/*
 * Schedules local notifications for when two stamina gauges refill and when a running walk ends.
 * SetNotificationTime reads recovery seconds, the server's NowTime and walk state from the shared
 * TakeData store into the time fields and reserve flags. ReserveNotifications later turns each
 * flagged time into a delay in seconds and registers it. OnApplicationPause sets the order: on
 * resume it cancels every pending notification and recomputes the times, and on going to
 * background it registers them only when the status key reads 1. In the editor, Start and pause
 * handling both return early.
 */
using UnityEngine;
using System;

/// <summary>
/// Local notification controller.
/// アプリ側で次の通知予約時間を設定しているのでapimanagerからAPI呼ばなくても通知できるようになった。
/// 通知onの時only通知予約を入れてあげる
/// </summary>
public class LocalNotificationController : fentaNor.SingletonMonoBehaviour<LocalNotificationController> 
{
	
	//通知off時は通知onするまで通知予約をやめる実装。

	//基本時間はAPIで取得して算出。
	
	Data.TotalDataTake TakeData ;

	/// <summary>
	/// PlayerPrefs key for the notification on/off setting; a missing key reads as 1, so
	/// notifications are on by default.
	/// </summary>
	const string notifStatusKey = "menu_notifStatus";

	DateTime EPNotifTime;
	DateTime APNotifTime;
	DateTime WalkNotifTime;

	int EPNotifSec;
	int APNotifSec;
	int WalkNotifSec;

	/// <summary>
	/// SetNotificationTime sets each flag, and ReserveNotifications clears it, so one computed time
	/// is registered at most once until it is recomputed on the next resume.
	/// </summary>
	bool reserveEPNotif = false;
	bool reserveAPNotif = false;
	bool reserveWalkNotif = false;
	
	void Start () {
		if(Util.isEditor)
		{
	  		Debug.Log("we are in the editor ");
			return;
		}

		// TakeData is assigned only here, so Start must have run before SetNotificationTime reads
		// from it.
		TakeData = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData;
		UniLocalNotification.Initialize();
	}
	
	//各種イベント周りのapiと起動時に回す。
	public void OnRefreshHomeApi()
	{
		//通知時間をいれる。
		SetNotificationTime();
	}
	
	/// <summary>
	/// 現在時間とかから通知時間を算出するやつ。
	/// </summary>
	void SetNotificationTime()
	{
		//とってくる
		int epSec = TakeData.TakeInt("PlayerGameInfo","G1StaminaTotalRecoveryTime");
		int apSec = TakeData.TakeInt("PlayerGameInfo","G2StaminaTotalRecoveryTime");
		
		//epSecがあるかどうか。0の場合，もう満タンなので入れない。
		if(epSec > 0)
		{
			//通知時間入れる。
			EPNotifTime  = DateTime.Parse(TakeData.Take("PlayerBasicInfo","NowTime")).AddSeconds(epSec);
			reserveEPNotif = true;
		}else
		{
			reserveEPNotif = false;
		}

		if(apSec > 0)
		{
			APNotifTime  = DateTime.Parse(TakeData.Take("PlayerBasicInfo","NowTime")).AddSeconds(apSec);
			reserveAPNotif = true;
		}else
		{
			reserveAPNotif = false;
		}
		
		// A walk is scheduled only while G3PlayingFlag is exactly 1; any other value clears the
		// walk flag.
		if( TakeData.TakeInt("PlayerGameInfo","G3PlayingFlag") == 1)
		{
			//散策終了時点
			WalkNotifTime = DateTime.Now.Add( DateTime.Parse( TakeData.Take("PlayerGameInfo","G3ScheduledEndTime")) -  DateTime.Now );
			reserveWalkNotif = true;
		}else
		{
			reserveWalkNotif = false;
		}

	}
	
	/// <summary>
	/// 実際の通知アラームを投げる。
	/// 起動するたびにアラームは削除してるので，バックグラウンド移行時のみ通知する。
	/// </summary>
	void ReserveNotifications()
	{
		//0だったら満タン。
		if(reserveEPNotif)
		{
			//通知時間が現在より先なら。
			if(EPNotifTime > DateTime.Now)
			{
				// The delay is counted from the device clock, and the cast truncates it; for
				// example, 90.7 seconds remaining registers at 90.
				EPNotifSec = (int)((EPNotifTime-DateTime.Now).TotalSeconds);
				UniLocalNotification.Register(EPNotifSec ,"IPが満タンになりました。" , "IP回復");
			}
			// The flag is cleared even when the time has already passed, so a past time is dropped
			// rather than kept for a later pause.
			reserveEPNotif = false;
		}
		
		if(reserveAPNotif)
		{
			if(APNotifTime > DateTime.Now)
			{
				APNotifSec = (int) (APNotifTime - DateTime.Now).TotalSeconds ;
				UniLocalNotification.Register(APNotifSec, "APが満タンになりました。" ,"AP回復");
			}
			reserveAPNotif = false;
		}
		
		if(reserveWalkNotif)
		{
			if(WalkNotifTime > DateTime.Now)
			{
				WalkNotifSec = (int)(WalkNotifTime-DateTime.Now).TotalSeconds;
				UniLocalNotification.Register(WalkNotifSec, "散策が完了しました。" , "散策終了！");
			}
			
			reserveWalkNotif = false;
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if(Util.isEditor)
		{
	  		Debug.Log("we are in the editor ");
			return;
		}

		if( pauseStatus)
		{
			//バックグラウンドになるとき				
			if(PlayerPrefs.GetInt(notifStatusKey,1) == 1)
			{
				//onの時のみ通知予約。
				ReserveNotifications();
			}

		}else
		{
			//バックグラウンドから戻る時破棄してうごかす
			UniLocalNotification.CancelAll();
			
			// Recomputes the times right after cancelling, so the next background transition
			// registers fresh delays.
			OnRefreshHomeApi();
		}
	}

}
