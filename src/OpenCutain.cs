/*
 * Makes its Image fully opaque at start, then fades its alpha to zero over waitTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 画像の透明度を戻す処理
/// </summary>
# pragma warning disable IDE1006
[RequireComponent(typeof(Image))]
public class OpenCutain : MonoBehaviour
{
    [SerializeField]
    private float waitTime = 0f;

    // Start is called before the first frame update
    private IEnumerator Start()
    {
        Image image = this.GetComponent<Image>();
        // The RGB values are kept and only alpha is forced to 1, so the fade always starts from
        // fully opaque.
        image.color = new Color(image.color.r, image.color.g, image.color.b, 1f);
        // With the default waitTime of 0 the fade ends at once and the image is clear on the first
        // frame.
        image.DOFade(0, waitTime).OnComplete(() =>
        {
            Debug.Log("カーテン開ける完了");
        });
        yield return null;
    }
}
