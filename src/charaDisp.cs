/*
 * Places a card illustration inside its RectTransform from percentage rates stored in
 * charaDispData, picking the pair by the Image's sprite name. Its formula is the inverse of the
 * one CheckPosRate logs.
 */
using UnityEngine;
using UnityEngine.UI;

public class charaDisp : MonoBehaviour
{
    public charaDisp()
    {
    }
    public void Reset()
    {
        RectTransform rect = base.GetComponent<RectTransform>();
        rect.localScale = Vector3.one;
        float x = rect.sizeDelta.x;
        float y = rect.sizeDelta.y;
        charaDispData dispData = base.GetComponent<charaDispData>();
        float rateX = 0f;
        float rateY = 0f;
        // Needs an Image with a sprite on this object. An unknown name logs an error and leaves
        // both rates at 0.
        switch(base.GetComponent<Image>().sprite.name)
        {
            case "card_1":
                rateX = dispData.dispRateX_1;
                rateY = dispData.dispRateY_1;
                break;
            case "card_21":
                rateX = dispData.dispRateX_21;
                rateY = dispData.dispRateY_21;
                break;
            case "card_26":
                rateX = dispData.dispRateX_26;
                rateY = dispData.dispRateY_26;
                break;
            case "card_31":
                rateX = dispData.dispRateX_31;
                rateY = dispData.dispRateY_31;
                break;
            case "card_41":
                rateX = dispData.dispRateX_41;
                rateY = dispData.dispRateY_41;
                break;
            default:
                Debug.LogError("ファイル名が予期しないものです");
                break;
        }
        // The position is (51 − rate) percent of the size: width 200 and rateX 41 give x = 20,
        // applied after the scale is reset to one.
        Debug.Log("rateX:" + rateX + ",rateY:" + rateY);
        //どのサイズでカードを生成してもここで強制的に位置を戻してあげる
        rect.localPosition = new Vector3((51f-rateX)*x/100, (51f-rateY)*y/100, rect.localPosition.z);
    }
}
