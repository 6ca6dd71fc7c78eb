/*
 * Animates a cutout-mask material on a RawImage for scene transitions. While isDisappear is set,
 * each frame raises CutoutRange by ChangeSpeed and pushes it to the shader. While isAppear is set,
 * each frame lowers it until it reaches 0. The first Update calls ToDisappear, which hands the
 * fade to LoadSceneDataManager.FadeCurtainOut rather than setting isDisappear. ToAppear starts the
 * range at 1 and blocks clicks while the image covers the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using fentaNor;
using Data;

public class SceneChangeImage : MonoBehaviour {
	public RawImage MainRawImage;
	[SerializeField]
	float CutoutRange;
	[SerializeField]
	bool isDisappear;
	[SerializeField]
	bool isAppear;
	[SerializeField]
	bool isFirst = true;
	[SerializeField]
	float ChangeSpeed = 0.03f;
	// Use this for initialization
	void Start () {
		MainRawImage = GetComponent<RawImage>();
		MainRawImage.raycastTarget = false;
		Debug.Log("MainRawImage.tecture is  : " + MainRawImage.texture);
		Debug.Log("Current Scene Name IS : "+SceneManager.GetActiveScene().name);
	}

	void FadeChange()
	{
		// The step is per frame, so the duration depends on frame rate. From 0 with the default
		// 0.03, the 34th step gives 1.02 and the next frame stops the fade.
		CutoutRange += ChangeSpeed;
		// These property names must match the material's shader exactly, or the values are
		// silently ignored.
		MainRawImage.material.SetFloat("_Range", CutoutRange);
		MainRawImage.material.SetTexture("_MaskTex", MainRawImage.texture);
		MainRawImage.material.SetColor("_Color", MainRawImage.color);
	}

	void Update()
	{
		if (isDisappear == true)
		{
			if (CutoutRange < 1)
			{
				FadeChange();
			}
			else
			{
				MainRawImage.raycastTarget = false;
				isDisappear = false;
				// Clamping here does not write to the material, so the shader keeps the last
				// overshooting value such as 1.02.
				CutoutRange = 1.0f;
			}
		}

		if (isAppear == true)
		{
			if (CutoutRange > 0)
			{
				FadeChangeAdd();
			}
			else
			{
				isAppear = false;
				CutoutRange = 0;
			}
		}

        if (isFirst == true)
        {
			ToDisappear();
            isFirst = false;
        }
	}

    void FadeChangeAdd()
	{
		CutoutRange -= ChangeSpeed;
		MainRawImage.material.SetFloat("_Range", CutoutRange);
		MainRawImage.material.SetTexture("_MaskTex", MainRawImage.texture);
		MainRawImage.material.SetColor("_Color", MainRawImage.color);
	}

    //切換場景所用之遮罩
    public void ToAppear()
    {
		CutoutRange = 1;
		// raycastTarget stays true after the appear finishes; only a completed disappear turns it
		// off again.
		MainRawImage.raycastTarget = true;
		isAppear = true;
	}

	public void ToDisappear()
    {
		fentaNor.SingletonMonoBehaviour<Data.LoadSceneDataManager>.Instance.FadeCurtainOut();
		Debug.Log("Scene fade" + this.gameObject.name);
    }
}
