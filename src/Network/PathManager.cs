using UnityEngine;
using UnityEngine.Networking;
using fentaNor;
using System.IO;


namespace Network
{
	/// <summary>
	/// Path manager. 路徑管理員
	/// </summary>
	public class PathManager
	{
		/// <summary>
		/// The cache path. 快取路徑.
		/// </summary>

		private string PathCachePath;


		/// <summary>
		/// Initializes a new instance of the <see cref="PathManager"/> class.
		///
		/// 初始化類別的實例 <see cref="PathManager"/> class.
		///
		/// </summary>
		public PathManager()
		{

			PathCreateLocal();
		}


		/// <summary>
		/// Paths the create local. 路徑產生本地.
		/// </summary>
		public void PathCreateLocal()
		{
			// The cache folder sits under Unity's persistentDataPath, and it is created only if it
			// does not exist yet.
			PathCachePath = (Application.persistentDataPath + "/" + "cache");
			if (!Directory.Exists(PathCachePath))
			{
				Directory.CreateDirectory (PathCachePath);
			}
			// The stored path ends with "/", so callers can append a file name straight onto it.
			PathCachePath = PathCachePath + "/";
		}


		/// <summary>
		/// Gets the cache path. 獲取快取路徑.
		/// </summary>
		/// <returns>The cache path.</returns>
		public string NetworkGetCachePath()
		{
			return PathCachePath;
		}






	}
}
