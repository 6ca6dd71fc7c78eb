/*
 * Drives a settings panel for story playback: three volume sliders, a chat-box transparency slider
 * and an on/off push toggle. ConnectObject binds the widgets by scene object name,
 * GetInitialValueFromPref loads the stored values through the manager, and SaveValueToPref writes
 * them back and flushes PlayerPrefs. While the component runs, Update calls ShowData on most
 * frames. ShowData refreshes the number labels, repaints the toggle when its value changed, and
 * applies the slider values live to the audio sources and chat-box graphics, so edits are heard
 * and seen before they are saved.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using fentaNor;
using AudioSystem;
using Story;

namespace Story
{
	public class S3StoryV3SettingWindow : MonoBehaviour
	{
		public S3StoryV3Manager Manager;	

		/// <summary>
		/// Push toggle state; ShowPushData draws 1 as on and any other value as off.
		/// </summary>
		public Int32 Current_Push_Value = 0; 
		/// <summary>
		/// Value last painted by ShowPushData; -1 differs from both 0 and 1, so the first call
		/// repaints for either.
		/// </summary>
		public Int32 Previous_Push_Value = -1;
		

		public UnityEngine.UI.Slider SettingBox_Bgm_Slider = null;
		public UnityEngine.UI.Slider SettingBox_VO_Slider = null;
		public UnityEngine.UI.Slider SettingBox_SE_Slider = null;

		public UnityEngine.UI.Slider SettingBox_Tran_Slider = null;

		
		public TextController	SettingBox_Bgm_Value = null;
		public TextController	SettingBox_VO_Value = null;
		public TextController	SettingBox_SE_Value = null;
		
		public TextController	SettingBox_Tran_Value = null;



		//push
		public  TextController SettingBox_Push_On = null;
		public  ImageController SettingBox_Push_OnBar = null;
		public  TextController SettingBox_Push_Off = null;
		public  ImageController SettingBox_Push_OffBar = null;
		public  ButtonController SettingBox_Push_Button = null;
		public  ImageController SettingBox_Push_Base = null;
		
		
		/// <summary>
		/// Looks each widget up by exact object name with GameObject.Find, which only sees active
		/// objects; a name that is not found makes the chained .gameObject call throw. Unless the
		/// fields were assigned in the Inspector, this must run before any method that reads the
		/// widgets, including the ShowData calls made from Update.
		/// </summary>
		public void ConnectObject(S3StoryV3Manager inManager)
		{

			this.Manager = inManager;



			this.SettingBox_Bgm_Slider = GameObject.Find("SettingBox_Bgm_Slider").gameObject.GetComponent<UnityEngine.UI.Slider>();
			this.SettingBox_VO_Slider = GameObject.Find("SettingBox_VO_Slider").gameObject.GetComponent<UnityEngine.UI.Slider>();
			this.SettingBox_SE_Slider = GameObject.Find("SettingBox_SE_Slider").gameObject.GetComponent<UnityEngine.UI.Slider>();

			this.SettingBox_Tran_Slider = GameObject.Find("SettingBox_Tran_Slider").gameObject.GetComponent<UnityEngine.UI.Slider>();

			//text value control
			this.SettingBox_Bgm_Value = GameObject.Find("SettingBox_Bgm_Value").gameObject.GetComponent<TextController>();
			this.SettingBox_VO_Value = GameObject.Find("SettingBox_VO_Value").gameObject.GetComponent<TextController>();
			this.SettingBox_SE_Value = GameObject.Find("SettingBox_SE_Value").gameObject.GetComponent<TextController>();

			this.SettingBox_Tran_Value = GameObject.Find("SettingBox_Tran_Value").gameObject.GetComponent<TextController>();

			
			//push dialog
			this.SettingBox_Push_On = GameObject.Find("SettingBox_Push_On").gameObject.GetComponent<TextController>();
			this.SettingBox_Push_OnBar = GameObject.Find("SettingBox_Push_OnBar").gameObject.GetComponent<ImageController>();
			this.SettingBox_Push_Off = GameObject.Find("SettingBox_Push_Off").gameObject.GetComponent<TextController>();
			this.SettingBox_Push_OffBar = GameObject.Find("SettingBox_Push_OffBar").gameObject.GetComponent<ImageController>();
			this.SettingBox_Push_Button = GameObject.Find ("SettingBox_Push_Button").gameObject.GetComponent<ButtonController>();
			this.SettingBox_Push_Base = GameObject.Find ("SettingBox_Push_Base").gameObject.GetComponent<ImageController>();
			
		}
		
		//change current value -> pref value.
		public void GetInitialValueFromPref()
		{
			this.SettingBox_Bgm_Slider.value = this.Manager.GetVolumeBgm();
			this.SettingBox_VO_Slider.value = this.Manager.GetVolumeVO();
			this.SettingBox_SE_Slider.value = this.Manager.GetVolumeSE();

			this.SettingBox_Tran_Slider.value = this.Manager.GetChatTransparent();
			
			// Resetting to -1 forces ShowPushData to repaint the toggle even when the loaded value
			// equals the one painted last.
			Previous_Push_Value = -1;
			Current_Push_Value = this.Manager.GetScenarioPush();
			
			ShowData();
		}

		//change current value -> default value.
		public void SetToDefaultValue()
		{
			// Only the widgets change here; nothing reaches the manager until SaveValueToPref, and
			// the labels and live volumes follow on the next Update that calls ShowData.
			this.SettingBox_Bgm_Slider.value = 0.15f;
			this.SettingBox_VO_Slider.value = 0.6f;
			this.SettingBox_SE_Slider.value = 0.3f;
			
			this.SettingBox_Tran_Slider.value = 1f;
			
			Current_Push_Value = 1;
		}
		
		//current value -> pref value.
		public void SaveValueToPref()
		{
			this.Manager.SetVolumeBgm(this.SettingBox_Bgm_Slider.value);
			this.Manager.SetVolumeVO(this.SettingBox_VO_Slider.value);
			this.Manager.SetVolumeSE(this.SettingBox_SE_Slider.value);

			// The audio manager is fed from the manager's getters, not from the sliders, so it
			// gets the values just stored; its argument order is BGM, SE, VO.
			AudioManager.Instance.SetVolume(this.Manager.GetVolumeBgm(), this.Manager.GetVolumeSE(), this.Manager.GetVolumeVO());
			
			this.Manager.SetChatTransparent(this.SettingBox_Tran_Slider.value);
			
			this.Manager.SetScenarioPush(Current_Push_Value);
			
			// Writes the pending PlayerPrefs changes to disk so they outlive the session.
			PlayerPrefs.Save();
		}
		public void ShowPushData()
		{
      
			// Repaints only when the value changed since the last paint, so the every-other-frame
			// ShowData calls do not reload the sprites and restart the move each time.
			if(Previous_Push_Value != Current_Push_Value)
			{
				if(Current_Push_Value == 1)//on
				{

					// Places the button at (0.27, 0.5), against (0.22, 0.5) in the off branch,
					// then swaps the button and base sprites; the active side's label and bar get
					// the first color and the other side the second, and the off branch swaps the
					// two.
					StartCoroutine(this.Manager.Effect_RePosition_SR(SettingBox_Push_Button.gameObject , new Vector2(0.27f, 0.5f), 0.0f));
					SettingBox_Push_Button.SetImage(Resources.Load<UnityEngine.Sprite>("Scenario/3_MANU/option/ON_button"));
					SettingBox_Push_Base.SetImage(Resources.Load<UnityEngine.Sprite>("Scenario/3_MANU/option/ON_base"));

					SettingBox_Push_On.GetComponent<Text>().color = new Color(0.98f, 0.3f, 0.587f, 1f);
					SettingBox_Push_OnBar.GetComponent<Image>().color = new Color(0.98f, 0.3f, 0.587f, 1f);
					SettingBox_Push_Off.GetComponent<Text>().color = new Color(0f, 0.282f, 0.62f, 1f);
					SettingBox_Push_OffBar.GetComponent<Image>().color = new Color(0f, 0.282f, 0.62f, 1f);
				}
				else
				{
					StartCoroutine(this.Manager.Effect_RePosition_SR(SettingBox_Push_Button.gameObject , new Vector2(0.22f, 0.5f), 0.0f));
					SettingBox_Push_Button.SetImage(Resources.Load<UnityEngine.Sprite>("Scenario/3_MANU/option/OFF_button"));
					SettingBox_Push_Base.SetImage(Resources.Load<UnityEngine.Sprite>("Scenario/3_MANU/option/OFF_base"));

					SettingBox_Push_Off.GetComponent<Text>().color = new Color(0.98f, 0.3f, 0.587f, 1f);
					SettingBox_Push_OffBar.GetComponent<Image>().color = new Color(0.98f, 0.3f, 0.587f, 1f);
					SettingBox_Push_On.GetComponent<Text>().color = new Color(0f, 0.282f, 0.62f, 1f);
					SettingBox_Push_OnBar.GetComponent<Image>().color = new Color(0f, 0.282f, 0.62f, 1f);
					}

				// Recorded only after painting, so each change is painted once.
				Previous_Push_Value = Current_Push_Value;
			}
			
		}	
		
		/// <summary>
		/// Each label shows the slider value times 100, truncated to an int, so 0.257 gives "25";
		/// only transparency gets a percent sign. The toggle is then repainted if needed and the
		/// values are applied live.
		/// </summary>
		public void ShowData()
		{
			//show slider data
			String tempData;
			
			tempData = ( (int)(100f * SettingBox_Bgm_Slider.value)).ToString();
			
			this.SettingBox_Bgm_Value.SetText( tempData );
			
			tempData = ( (int)(100f * SettingBox_VO_Slider.value)).ToString();

			this.SettingBox_VO_Value.SetText( tempData );
			
			tempData = ( (int)(100f * SettingBox_SE_Slider.value)).ToString();
			this.SettingBox_SE_Value.SetText( tempData );
			
			tempData = ( (int)(100f * SettingBox_Tran_Slider.value)).ToString();
			tempData = tempData + "%";
			this.SettingBox_Tran_Value.SetText( tempData); 

			//show push data
			this.ShowPushData();
		
			//execute
			this.UpdateVolumeByRuntimeValue();
			this.UpdateTransByRuntimeValue();
		}
		
		//execute : runtime volume
		public void UpdateVolumeByRuntimeValue()
		{
			// Multiplying by 100 and dividing by 100 leaves the slider value, so it becomes the
			// source volume unchanged; this is the live preview, not the saved setting.
			Manager.Objects.Music_Slot_BGM.source.volume = 100f * SettingBox_Bgm_Slider.value/100f;
			Manager.Objects.Music_Slot_VO.source.volume = 100f * SettingBox_VO_Slider.value/100f;
			Manager.Objects.Music_Slot_SE.source.volume = 100f * SettingBox_SE_Slider.value/100f;
		}
		
		public void UpdateTransByRuntimeValue()
		{
			// Transparency is applied only while the chat box is active: the replay button only
			// when a voice link exists, and the auto and fast mode titles only while their flags
			// equal 1.
			if(Manager.Objects.ChatBox.activeSelf)
			{
        Manager.Objects.ChatBox_Back.SetTrans(100f * SettingBox_Tran_Slider.value / 100f, false);
			  Manager.Objects.ChatBox_Title_Back.SetTrans(100f * SettingBox_Tran_Slider.value/100f, false);

        if (null != Manager.Objects.ChatBox_Replay_VoiceLink)
        {
          Manager.Objects.ChatBox_ReplayButton.SetTrans(100f * SettingBox_Tran_Slider.value / 100f);
        }

        if (Manager.Flag_Story_Auto_Mode == 1)
        {
          Manager.Objects.ChatBox_Title_AutoMode.SetTrans(100f * SettingBox_Tran_Slider.value / 100f, true);
        }
        if (Manager.Flag_Story_Fast_Mode == 1)
        {
          Manager.Objects.ChatBox_Title_FastMode.SetTrans(100f * SettingBox_Tran_Slider.value / 100f, true);
        }
        
			}
		}
		//================================================================================================================
		
		void Awake ()
		{
		
		}
		void Start()
		{
			count = 0;
		}
		
		Int32 count = 0;
		
		void Update ()
		{
			// Counter runs 0 to 16 and wraps; ShowData runs on the even values 0, 2, …, 16, which
			// is 9 of every 17 frames.
			count = count > 15 ? 0 : count+1;
			if(count%2 == 0)
				ShowData();
		}
	}
}
