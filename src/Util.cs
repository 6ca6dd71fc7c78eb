/*
 * Static helpers that choose the build environment and platform from the application identifier
 * and the runtime platform. The identifier decides whether a build counts as product, test or
 * development. Each URL property returns the server base for that environment, falling back to
 * development.
 */
using UnityEngine;

public class Util {
	//是否为release
	const string BUNDLEIDENTIFIER_PRODUCT = "com.velmevik.onAir";
	public static bool isProduct { get { return (Application.identifier.Equals(BUNDLEIDENTIFIER_PRODUCT)); }}
	//是否为Debug
	const string BUNDLEIDENTIFIER_DEV = "com.velmevik.OnAirDebug";
	/// <summary>
	/// Only the product identifier is excluded, so test builds count as debug too, and the editor
	/// always does.
	/// </summary>
	public static bool isDebug { get { return (!Application.identifier.Equals(BUNDLEIDENTIFIER_PRODUCT) || Util.isEditor); }}

	//是否为test版本
	const string BUNDLEIDENTIFIER_TEST = "com.velmevik.OnAirTest";
	public static bool isTest {get { return(Application.identifier.Equals(BUNDLEIDENTIFIER_TEST)); }}

	//API服务器URL
	const string SEVER_URL_PRODUCT = "https://api.example/index.php/game/";
	const string SEVER_URL_DEV = "http://203.0.113.10/index.php/game/";
	//test服API
	const string SEVER_URL_TEST = "http://203.0.113.20/index.php/game/";

	//服务器存储路径
	const string FileSEVER_URL_PRODUCT = "https://cdn.example/";
	//开发环境服务端URL
	const string FileSEVER_URL_DEV = "https://storage.example/prototype/";
	//test环境服务端URL
	const string FileSEVER_URL_TEST = "https://storage.example/test/";

	//获取API的URL
	public static string APIURL {
		// Product is checked first and then test; any other identifier gets development.
		get{if(Util.isProduct) {return SEVER_URL_PRODUCT;}else if(Util.isTest){return SEVER_URL_TEST;}return SEVER_URL_DEV;}}
	//获取存储数据的URL
	public static string FileURL {
		get{if(Util.isProduct) {return FileSEVER_URL_PRODUCT;}else if(Util.isTest){return FileSEVER_URL_TEST;}return FileSEVER_URL_DEV;}}

	//获取AssetBundle的Url
	public static string DownloadURL {
		get {
			string DownloadURL = string.Empty;

			// The environment picks the base path; for example, a test build on Android gets the
			// test base followed by Android/All/.
			if (Util.isProduct) {
				DownloadURL = "https://cdn.example/S3_DEV/AssetBundles/";
			} else if (Util.isTest) {
				DownloadURL = "https://storage.example/test/S3_DEV/AssetBundles/";
			} else {
				DownloadURL = "https://storage.example/prototype/S3_DEV/AssetBundles/";
			}

			// "iOS/All/" is appended on iOS and "Android/All/" everywhere else, in every environment.
			DownloadURL += Util.isiOS ? "iOS/All/" : "Android/All/";

			return DownloadURL;
		}
	}

	//获取TableのURL
	public static string TableUrl {
		get{if(Util.isProduct) {return "https://cdn.example/S3_DEV/Tables/";}else if(Util.isTest){return "https://storage.example/test/S3_DEV/Tables/";}return "https://storage.example/prototype/S3_DEV/Tables/";}}

	//获取ScriptのURL
	public static string ScriptUrl {
		get{if(Util.isProduct) {return "https://cdn.example/S3_DEV/Scripts/";}else if(Util.isTest){return "https://storage.example/test/S3_DEV/Scripts/";}return "https://storage.example/prototype/S3_DEV/Scripts/";}}

	//获取服务器上的platform属性
	public static string Platform { get { if(Util.isiOS||Util.isEditor) { return "iOS"; } return "Android"; } }

	//是否Android
	public static bool isAndroid{get { return (Application.platform == RuntimePlatform.Android); }}

	//是否Ios
	public static bool isiOS{get { return (Application.platform == RuntimePlatform.IPhonePlayer); }}

	//是否是编辑器环境
	public static bool isEditor {get { return Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor; }}

	//是否是平板
	public static bool isTablet() {
		// Works out the diagonal in inches from pixels over dpi. For example, 1080 by 1920 at 400
		// dpi gives 2.7 by 4.8 inches, about 5.5 diagonal, so it is not a tablet. A reported dpi
		// of 0 makes the division infinite, which counts as a tablet.
		float iScreeScreenWidth = Screen.width / Screen.dpi;
		float iScreeScreenHeight = Screen.height / Screen.dpi;
		float iSize = Mathf.Sqrt(Mathf.Pow(iScreeScreenWidth, 2) + Mathf.Pow(iScreeScreenHeight, 2));

		Debug.Log("Getting device inches: "+iSize);
		if (iSize > 6.5f) {
			return true;
		}//android lenovo tab 2 a8-50: 6.96 inches
		else {
			return false;
		}//iPhone 5: 4.2 inches
	}

	//获取版本
	public static string Version {
		get
		{
			return Application.version;
		}
	}
	//跳转到store的URL
	const string STORE_IOS_URL = "https://itunes.apple.com/us/app/%E3%82%AA%E3%83%B3%E3%82%A8%E3%82%A2/idYOUR_APP_ID?l=ja&ls=1&mt=8";
	const string STORE_ANDROID_URL = "https://play.google.com/store/apps/details?id=com.velmevik.onAir&hl=ja";
	/// <summary>
	/// Any platform other than Android, the editor included, gets the iOS store address.
	/// </summary>
	public static string StoreURL {
		get {
			if(isAndroid) {
				return STORE_ANDROID_URL;
			}
			else {
				return STORE_IOS_URL;
			}
		}
	}
}
