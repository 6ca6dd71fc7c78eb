using LitJson;
using UnityEngine;



namespace Network{
	//カードAPI類がカード用の操作を行うのを共通させる。
	public class CardBasicAPI : BaseAPI {

		public CardBasicAPI(MonoBehaviour master):base(master){
			Header = APIHeader.UID;
		}//public CardBasicAPI(MonoBehaviour master):base(master)

	}//public class CardBasicAPI:BaseAPI

}
