using UnityEngine;
using UniRx;
using fentaNor;

namespace Network
{
	/// <summary>
	/// Network manager. 網路管理員類別
	/// </summary>
	public class NetworkManager : SingletonMonoBehaviour<NetworkManager>
	{
		/// <summary>
		/// Optional: Initializtion. 可選:初始化.
		/// </summary>
		public PathManager pathmanager;


		/// <summary>
		/// Awake: call by Unity component system. 喚醒: 由Unity組件系統呼叫.
		///
		///  初始化基本類別.
		///
		/// </summary>
		private void Awake()
		{
			
			
			// Building PathManager creates the cache folder, so it exists once Awake has run.
			pathmanager = new PathManager();
			
			

		}
	}
}
