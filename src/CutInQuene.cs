/*
 * Shows a queue of cut-in images one after another. Callers set flags in CutInKind and call
 * CutInBegin; each CutInNext call then searches onward from PreCutInNumberCopy for the next set
 * flag, shows and scales up that image and runs the handler for its index. When no flag is left,
 * Reset clears the cursor and all flags, shrinks every image and hides them 0.2 seconds later.
 * Start also runs Reset, so the images begin hidden.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CutInQuene : MonoBehaviour
{
    public bool[] CutInKind = new bool[10];
    public int MaxCase;
    public int PreCutInNumber;
    public int PreCutInNumberCopy;
    public Image[] CutInImage = new Image[7];
    public GameObject CutInMain;
    public float WindowAppearTime;
    public GameObject FeverGage;
    public GameObject HappyGage;
    // Start is called before the first frame update
    void Start()
    {
        Reset();
    }
    public void CutInBegin()
    {
        // The chain starts only if at least one flag below MaxCase is set; otherwise nothing
        // happens.
        for (int i = 0; i < MaxCase; i++)
        {
            if (CutInKind[i])
            {
                CutInNext();
                break;
            }
        }
    }
    public void CutInNext()
    {
        bool IsChanged = false;
        // PreCutInNumberCopy is the resume point, one past the last index shown. With flags 1 and
        // 4 set, the first call shows 1, the second shows 4, and the third finds nothing and
        // resets.
        for (int i = PreCutInNumberCopy; i < MaxCase; i++)
        {
            Debug.Log("For i:" + i);

            if (CutInKind[i] == true)
            {
                Debug.Log("IsChanged!");

                PreCutInNumber = i;
                PreCutInNumberCopy = PreCutInNumber + 1;
                IsChanged = true;
                break;
            }
        }
        if (IsChanged)
        {
            // MaxCase must stay within both CutInKind and CutInImage, since the found index is
            // used directly on CutInImage.
            CutInImage[PreCutInNumber].gameObject.SetActive(true);
            CutInImage[PreCutInNumber].transform.DOScale(Vector3.one, WindowAppearTime);
            // The index also selects an extra effect; indices above 7 only show the image.
            switch (PreCutInNumber)
            {
                case 0:
                    NormalFever();
                    break;
                case 1:
                    VeryFever();
                    break;
                case 2:
                    NormalHappy();
                    break;
                case 3:
                    VeryHappy();
                    break;
                case 4:
                    Trip();
                    break;
                case 5:
                    Euphoria();
                    break;
                case 6:
                    RankUp();
                    break;
                case 7:
                    CardLevelUp();
                    break;
                default:
                    break;
            }
        }
        else
            Reset();
    }
    private void Reset()
    {
        Debug.Log("Reset!");
        PreCutInNumber = 0;
        PreCutInNumberCopy = 0;
        for (var i = 0; i < CutInImage.Length; i++)
        {
            CutInImage[i].transform.DOScale(Vector3.zero, 0.2f);
        }
        for (var i = 0; i < MaxCase; i++)
        {
            CutInKind[i] = false;
        }
        // The scale-down takes 0.2 seconds, and CutInEnd waits the same time before deactivating
        // the images, so the shrink can be seen.
        StartCoroutine(CutInEnd());

    }
    private IEnumerator CutInEnd()
    {
        yield return new WaitForSeconds(0.2f);
        for (var i = 0; i < CutInImage.Length; i++)
        {
            CutInImage[i].gameObject.SetActive(false);
        }
    }
    private void NormalFever()
    {
        FeverGage.gameObject.SetActive(true);
    }
    private void VeryFever()
    {
    }
    private void NormalHappy()
    {
        HappyGage.gameObject.SetActive(true);
    }
    private void VeryHappy()
    {
    }
    private void Trip()
    {
    }
    private void Euphoria()
    {
    }
    private void RankUp()
    {
    }
    private void CardLevelUp()
    {
    }
}
