/*
 * Opens an in-game web page: it plays a sound, initializes the web view, activates this object and
 * loads the URL. It then sets margins from the screen aspect ratio before showing the view, and
 * Close hides both again. Each margin is a fixed share of either the whole screen or a content
 * area fitted to the ratio.
 */
using UnityEngine;
using fentaNor;
using V2Load;
using AudioSystem;

public class WebViewInitializer : MonoBehaviour
{
    public WebViewObject wvObject;
	int viewLRMargin;
	int viewTopMargin;
	int viewBottomMargin;
	// Use this for initialization
	public void Initialize (string url)
    {
		SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject (
			"menu_open_se", (obj) => SingletonMonoBehaviour<AudioManager>.Instance.PlaySe(obj as AudioClip));
        wvObject.Init(
            null,
            false,
            string.Empty,
            null,
            null,
            false);
        this.gameObject.SetActive(true);
        wvObject.LoadURL(url);


		// Branches are tested in order, so a non-tablet screen between 1.65 and 2.0 always takes
		// the first one. The 1.65–1.8 and 1.8–2.1 branches are then reached only by tablets or by
		// ratios above 2.0.
		float ratio = (float)Screen.width / (float)Screen.height;

		if (2.0f >= ratio && ratio >= 1.65f&&!Util.isTablet()) {
			// Margins are simple fractions of the screen: at 1920x1080 this gives 120 left and
			// right, 120 top and 49 bottom.
			viewLRMargin = Screen.width/16;
			viewBottomMargin = Screen.height/22;
			viewTopMargin = Screen.height/9;
			Debug.LogError("now_ratio:"+ratio,this);

		} else if (ratio < 1.59f) {

			// Fits a content area, with height taken from width at 9:17 and width from height at
			// 16:12. The leftover space is split evenly, then the same fractions as above are
			// added, measured on that area. At 2048x1536 the area is 2048x1084 and the leftover is
			// 0 by 452, so left and right get 0+128, top 226+120=346 and bottom 226+49=275.
			int calc_height = (int)((float)Screen.width * (9.0f/ 17.0f) );
			int calc_width = (int)((float)Screen.height * (16.0f/ 12.0f));
			int rest_height = Screen.height - calc_height;
			int resut_width = Screen.width - calc_width;

			viewBottomMargin = rest_height/2; 
			viewTopMargin = rest_height/2;
			viewLRMargin = resut_width/2;


			viewBottomMargin += calc_height/22;
			viewTopMargin+=calc_height/9;
			viewLRMargin +=calc_width/16;
				
			Debug.LogError("now_ratio:"+ratio,this);

		}else if(ratio >= 1.59f && ratio < 1.65f)
		{
			// Same scheme as the branch above, but the width comes from height at 16:10.
			int calc_height = (int)((float)Screen.width * (9.0f/ 17.0f) );
			int calc_width = (int)((float)Screen.height * (16.0f/ 10.0f));
			int rest_height = Screen.height - calc_height;
			int resut_width = Screen.width - calc_width;

			viewBottomMargin = rest_height/2; 
			viewTopMargin = rest_height/2;
			viewLRMargin = resut_width/2;

			viewBottomMargin += calc_height/22;
			viewTopMargin+=calc_height/9;
			viewLRMargin +=calc_width/16;
			Debug.LogError("now_ratio:"+ratio,this);
		}else if(ratio >= 1.65f && ratio <= 1.8f)
		{
			int calc_height = (int)((float)Screen.width * (9.0f/ 17.0f) );
			int calc_width = (int)((float)Screen.height * (16.0f/9.0f));
			int rest_height = Screen.height - calc_height;
			int resut_width = Screen.width - calc_width;

			viewBottomMargin = rest_height/2; 
			viewTopMargin = rest_height/2;
			viewLRMargin = resut_width/2;


			viewBottomMargin += calc_height/22;
			viewTopMargin+=calc_height/9;
			viewLRMargin +=calc_width/16;
			Debug.LogError("now_ratio:"+ratio,this);
		}
		else if(ratio > 1.8f && ratio <= 2.1f)
		{
			// Same scheme, with height taken from width at 9:19.
			int calc_height = (int)((float)Screen.width * (9.0f/ 19.0f) );
			int calc_width = (int)((float)Screen.height * (16.0f/9.0f));
			int rest_height = Screen.height - calc_height;
			int resut_width = Screen.width - calc_width;

			viewBottomMargin = rest_height/2; 
			viewTopMargin = rest_height/2;
			viewLRMargin = resut_width/2;


			viewBottomMargin += calc_height/22;
			viewTopMargin+=calc_height/9;
			viewLRMargin +=calc_width/16;
			Debug.LogError("now_ratio:"+ratio,this);
		}else if(ratio > 2.1f)
		{
			// Same scheme, with height taken from width at 3:7.
			int calc_height = (int)((float)Screen.width * (3.0f/7.0f) );
			int calc_width = (int)((float)Screen.height * (16.0f/9.0f));
			int rest_height = Screen.height - calc_height;
			int resut_width = Screen.width - calc_width;

			viewBottomMargin = rest_height/2; 
			viewTopMargin = rest_height/2;
			viewLRMargin = resut_width/2;

			viewBottomMargin += calc_height/22;
			viewTopMargin+=calc_height/9;
			viewLRMargin +=calc_width/16;
			Debug.LogError("now_ratio:"+ratio,this);
		}


		// Left and right receive the same margin, so the page stays horizontally centred.
		wvObject.SetMargins (
			viewLRMargin,
			viewTopMargin,
			viewLRMargin,
			viewBottomMargin
		);

		Debug.Log (viewLRMargin+" "+viewBottomMargin+" "+viewTopMargin);
        wvObject.SetVisibility (true);
    }

    public void Close()
    {
		SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject (
			"cancel_se", (obj) => SingletonMonoBehaviour<AudioManager>.Instance.PlaySe(obj as AudioClip));
        this.gameObject.SetActive(false);
        wvObject.SetVisibility (false);
    }
}
