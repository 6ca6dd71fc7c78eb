/*
 * Plays a sound effect by file name: loads the object through V2ResourceManager, then passes it to
 * AudioManager.
 */
using UnityEngine;
using fentaNor;
using AudioSystem;
using V2Load;

public class SEPlayer : MonoBehaviour
{
    public void Play(string fileName)
    {
        V2ResourceManager.Instance.GetObject(fileName, (obj) =>
        {
            // The loaded object is cast straight to AudioClip, so any other type throws
            // InvalidCastException.
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySe((AudioClip)obj);
        }, false);
    }
}
