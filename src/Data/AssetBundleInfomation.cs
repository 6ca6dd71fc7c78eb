/*
 * Holds one asset bundle's bookkeeping record: file name, path, extension, version, loaded bundle
 * reference, liveness, priority, two hash strings and a first-download flag, all as public fields.
 */
using UnityEngine;
using UniRx;

namespace Data
{
	public class AssetBundleInfomation
	{
		public string FileName;

		public string FilePath;

		public string FileExt;
		public int version;

		public string FullAssetBundlePath = string.Empty;


		public AssetBundle AssetBundle_Ptr;

		public int isAlive;

		public int Priority;

		public int Flag_first_download_done;

		public string hashcode1;
		public string hashcode2;

		/// <summary>
		/// No parameter covers FullAssetBundlePath or Flag_first_download_done, so every
		/// construction resets them to empty and 0.
		/// </summary>
		public AssetBundleInfomation(string name = "none", string path = "", string ext = "", int ver = -1, AssetBundle bundle = null, int life =1, int pri = 0,  string code1 = "none1", string code2 = "none2")
		{
			FileName = name;
			FilePath = path;
			FileExt = ext;
			version = ver;
			FullAssetBundlePath = string.Empty;
			AssetBundle_Ptr = bundle;
			isAlive = life;
			Priority = pri;

			hashcode1 = code1;
			hashcode2 = code2;

			Flag_first_download_done = 0;
		}


	}

}
