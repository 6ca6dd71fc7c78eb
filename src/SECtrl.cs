/*
 * Plays the five interface sound effects (big tap, small tap, slide, menu open, cancel), each
 * offered both as an instance method and as a static one. Every method asks the V2ResourceManager
 * singleton for an object by key. In the callback it casts that object to an AudioClip and hands
 * it to the AudioManager singleton's PlaySe. The sound therefore starts only when the resource
 * manager delivers the object. The instance and static bodies are identical, so a changed key must
 * be changed in both places.
 */
using UnityEngine;
using V2Load;
using AudioSystem;
using UnityEngine.Events;
using fentaNor;

public class SECtrl : MonoBehaviour {

    public void TapSE_Big()
    {
        // An explicit cast that throws if the object stored under this key is not an AudioClip;
        // the same holds for every method below.
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("tap_big_se",(obj)=>
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj, null);
        }, false);
    }
    public void TapSE_Small()
    {
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("tap_small_se", (obj) =>
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj, null);
        }, false);
    }
    public void TapSE_Slide()
    {
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("slide_se", (obj) =>
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj, null);
        }, false);
    }
    public void TapSE_MenuOpen()
    {
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("menu_open_se", (obj) =>
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj, null);
        }, false);
    }
    public void TapSE_Cancel()
    {
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("cancel_se", (obj) =>
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj, null);
        }, false);
    }

    /// <summary>
    /// Static twins of the instance methods above, callable without a SECtrl component, as
    /// PublicMethodForAll and the scene scripts do.
    /// </summary>
    public static void TapSE_Big_Static()
    {
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("tap_big_se", (obj) =>
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj, null);
        }, false);
    }

    public static void TapSE_Small_Static()
    {
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("tap_small_se", (obj) =>
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj, null);
        }, false);
    }

    public static void TapSE_Slide_Static()
    {
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("slide_se", (obj) =>
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj, null);
        }, false);
    }

    public static void TapSE_MenuOpen_Static()
    {
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("menu_open_se", (obj) =>
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj, null);
        }, false);
    }

    public static void TapSE_Cancel_Static()
    {
        SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject("cancel_se", (obj) =>
        {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj, null);
        }, false);
    }
}
