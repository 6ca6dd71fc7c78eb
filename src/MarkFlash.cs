/*
 * Cross-fades two images in an endless loop to make a flashing mark whose sprites can be swapped.
 * StartFlash sets new sprites and restarts the loop, and isFlashing records whether a sequence
 * exists, so StartFlash and StopFlash kill only a live one.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MarkFlash : MonoBehaviour
{
    public Image img_1;
    public Image img_2;
    Color color1 = new Color(1, 1, 1, 1);
    Color color2 = new Color(1, 1, 1, 0);
    Sequence seq;
    bool isFlashing;

    public void StartFlash(Sprite sprt1, Sprite sprt2){
        if(isFlashing){
            seq.Kill();
        }
        ChangeImage(sprt1, sprt2);
        StartAnimation();
    }

    public void StopFlash(){
        if(isFlashing){
            seq.Kill();
            isFlashing = false;
        }
    }

    public void StartAnimation()
    {
        img_1.color = color1;
        img_2.color = color2;
        isFlashing = true;
        seq = DOTween.Sequence();
        // Each cycle lasts 6 s: a 2 s wait, two 0.5 s fades, another 2 s wait, then two more
        // fades.
        seq.Append(img_1.DOFade(0, 0.5f).SetDelay(2));
        seq.Append(img_2.DOFade(1, 0.5f));
        seq.Append(img_2.DOFade(0, 0.5f).SetDelay(2));
        seq.Append(img_1.DOFade(1, 0.5f));
        seq.SetLoops(-1);
    }

    public void ChangeImage(Sprite sprt1, Sprite sprt2){
        img_1.sprite = sprt1;
        img_2.sprite = sprt2;
    }
}
