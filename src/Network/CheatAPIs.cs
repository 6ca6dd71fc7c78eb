using LitJson;
using UnityEngine;


namespace Network {
	/// <summary>
	/// The callback is empty, so this reply changes no client data.
	/// </summary>
	public class CheatCardAPI : CardBasicAPI
	{
		public CheatCardAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
			APIName = "cheatCardAPI";
		}//public CheatUserAPI(MonoBehaviour master):base(master){

		//ここにデバッグメッセージを記載する
		public override void SetDebugMessage ()
		{
			DebugMessage += "Check cheat card API ; \n";
			DebugMessage += " \n";
		}//	public override void SetDebugMessage()

		public override void APICallback (SimpleJSON.JSONNode data)
		{
		}//public override void APICallback(SimpleJSON.JSONNode data)
	}//public class CheatCardAPI :BaseAPI

	//ユーザーに各種アイテムの上下と、レベルの上下が行えます。
	public class CheatUserAPI : CardBasicAPI
	{
		public CheatUserAPI (MonoBehaviour master) : base (master)
		{
			Header = APIHeader.UID;
			APIName = "cheatUserAPI";
		}//public CheatUserAPI(MonoBehaviour master):base(master){

		//ここにデバッグメッセージを記載する
		public override void SetDebugMessage ()
		{
			DebugMessage += "Check Cheat user API ; \n";
			DebugMessage += " \n";
		}//	public override void SetDebugMessage()

		public override void APICallback (SimpleJSON.JSONNode data)
		{
		}//public override void APICallback(SimpleJSON.JSONNode data)
	}//public class CheatUserAPI :BaseAPI
}
