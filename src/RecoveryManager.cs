/*
 * Drives the AP/EP recovery dialog. It shows the matching label, then either an at-maximum message
 * with OK, or the selection controls with Cancel.
 */
using UnityEngine;
using UnityEngine.UI;
using Data;

public class RecoveryManager : MonoBehaviour
{
    public GameObject RecoveryFrame;
    public GameObject EPText;
    public GameObject APText;
    public GameObject SelectButton;
    public GameObject APErrorText;
    public GameObject EPErrorText;
    public GameObject CanselButton;
    public GameObject OKButton;

    public int AP;
    public int EP;
    private int maxAP;
    private int maxEP;
    


    /// <summary>
    /// Fixed test values: EP starts at its maximum of 100, so the EP button opens the at-maximum
    /// path, while AP at 5 opens the selection path.
    /// </summary>
    void Start()
    {
        AP = 5;
        EP = 100;
        maxAP = 100;
        maxEP = 100;
    }

    public void APButtonOnClick()
    {

        EPText.SetActive(false);
        APText.SetActive(true);
        RecoveryFrame.SetActive(true);

        // Only exact equality with the maximum counts as full; values above the maximum take the
        // selection path.
        if (AP == maxAP)
        {
            //回復ボタンを押した場合の処理
            //最大値のため、処理終了
            SelectButton.SetActive(false);
            APErrorText.SetActive(true);
            OKButton.SetActive(true);
            CanselButton.SetActive(false);
        } else
        {
            //割合選択画面を表示
            SelectButton.SetActive(true);
            EPErrorText.SetActive(false);
            OKButton.SetActive(false);
            CanselButton.SetActive(true);
        }
    }

    /// <summary>
    /// Same flow as the AP button with EP values; the not-full branch here changes only the OK and
    /// Cancel buttons.
    /// </summary>
    public void EPButtonOnClick()
    {
        APText.SetActive(false);
        EPText.SetActive(true);
        RecoveryFrame.SetActive(true);

        if (EP == maxEP)
        {
            //回復ボタンを押した場合の処理
            //最大値のため、処理終了
            SelectButton.SetActive(false);
            EPErrorText.SetActive(true);
            OKButton.SetActive(true);
            CanselButton.SetActive(false);
        } else
        {
            //割合選択画面を表示
            OKButton.SetActive(false);
            CanselButton.SetActive(true);
        }
    }

}
