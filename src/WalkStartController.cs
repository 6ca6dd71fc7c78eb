/*
 * Loads the walk scene's background and mini-map sprites for a stage and the current time of day,
 * then fades the loading curtain out. Start caches the data store from which SetFileName reads the
 * player's time, so Start must run before ChangeBackground. Update and ChangeSpeed have no effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Data;
using V2Load;

public class WalkStartController : MonoBehaviour
{

    public GameObject Background;
    public GameObject SDMap;
    public float Speed;
    Vector2 Offset;
    TotalDataTake TakeData;
    public Material[] BGMaterial = new Material[10];
    bool BeginMove = true;

    void Start()
    {
        TakeData = fentaNor.SingletonMonoBehaviour<Data.TotalDataManager>.Instance.TakeData;
        
    }

    void Update()
    {
        if(BeginMove == true)
        {
            
        }
        
    }

    public IEnumerator ChangeBackground(int Index)
    {
        // Stage files are numbered from 1, so an index of 0 requests files ending in _1.
        Index++;
        bool IsFinish = false;
        fentaNor.SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(SetFileName("walk_ministage_",Index), (Sprite Sprite) =>
        {
            SDMap.GetComponent<Image>().sprite = Sprite;
        }, false);

        fentaNor.SingletonMonoBehaviour<V2ResourceManager>.Instance.GetSprite(SetFileName("walk_bg_",Index), (Sprite Sprite) =>
        {
            // Repeat wrap mode makes the texture tile wherever the material's UVs fall outside the
            // 0–1 range.
            Sprite.texture.wrapMode = TextureWrapMode.Repeat;
            Background.GetComponent<MeshRenderer>().material.mainTexture = Sprite.texture;
            IsFinish = true;
        }, false);

        // Only the background callback sets IsFinish, so the curtain waits for that sprite and not
        // for the mini-map sprite.
        yield return new WaitUntil(() => IsFinish);
        fentaNor.SingletonMonoBehaviour<LoadSceneDataManager>.Instance.FadeCurtainOut();

    }

    public string SetFileName(string Place , int Index )
    {
        string Name;
        string TimeType;

        string CurrentTime = TakeData.Take("PlayerBasicInfo", "NowTime");
        // DateTime.Parse throws FormatException if the stored NowTime string cannot be parsed.
        DateTime Current = DateTime.Parse(CurrentTime);
        int TimeNumber = Current.Hour;

        // Hour is always 0–23, so the default branch is never reached from here: 5–15 gives _hiru,
        // 16–18 gives _yu, and the rest give _yoru. Example: walk_bg_, Index 3, 17:00 gives
        // walk_bg_3_yu.
        switch (TimeNumber)
        {
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
            case 10:
            case 11:
            case 12:
            case 13:
            case 14:
            case 15:
                TimeType = "_hiru";
                break;
            case 16:
            case 17:
            case 18:
                TimeType = "_yu";
                break;
            case 0:
            case 1:
            case 2:
            case 3:
            case 4:
            case 19:
            case 20:
            case 21:
            case 22:
            case 23:
                TimeType = "_yoru";
                break;

            default:
                Debug.Log("TimeError");
                TimeType = "_hiru";
                break;
        }

        Name = (Place + Index + TimeType);
        return Name;
    }

    public void ChangeSpeed()
    {
       
    }

    
}
