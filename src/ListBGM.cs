/*
 * Switches one BGM entry between its play and playing icons on each click, with IsPlaying
 * recording which icon is shown; no audio is started or stopped here.
 */
using UnityEngine;
using UnityEngine.UI;

public class ListBGM : MonoBehaviour {

    public int BGMID;

    public GameObject PlayImage;
    public GameObject PlayingImage;

    public bool IsPlaying;


    // Use this for initialization

    void Start()
    {
        IsPlaying = false;
    }

    public void PlayButtonOnClick()
    {
        if (IsPlaying)
        {
            PlayImage.SetActive(true);
            PlayingImage.SetActive(false);
            IsPlaying = false;

        }
        else
        {
            PlayingImage.SetActive(true);
            PlayImage.SetActive(false);
            IsPlaying = true;
        }

    }

}
