/*
 * Drives the account-transfer dialog. Open shows the stored transfer ID behind a curtain, the
 * password text gates the OK button, and OK sends the password with the player UID to the transfer
 * setting API. The callback opens an error window or a completion window, and closing either one
 * hides the curtain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AudioSystem;
using Data;
using LitJson;
using Network;
using SimpleJSON;
using UnityEngine;
using V2Load;
using UnityEngine.UI;
using UniRx;


public class BackUpWindow : MonoBehaviour
{
    [SerializeField]
    Text txtTransferId;

    [SerializeField]
    Text txtTransferPass;

    [SerializeField]
    Button OkBtn;


    [SerializeField]
    SystemWindow _inputFrame;

    [SerializeField]
    Image _curtain;

    private bool _isInitialize;

    [SerializeField]
    SystemWindow error_win;

    [SerializeField]
    SystemWindow completeWindow;


    [SerializeField]
    Text txtTransferCompId;

    [SerializeField]
    Text txtTransferCompPass;


    void SetTransferId()
    {
        // The ID is read only on the first Open; when nothing is stored, a fixed message is shown
        // in its place.
        txtTransferId.text = PlayerPrefs.GetString("Title_transferId", "保存されていません！異常です！");
    }

    public void Open()
    {
        if (_isInitialize == false)
        {
            SetTransferId();
            _isInitialize = true;
        }

       _curtain.gameObject.SetActive(true);
        _inputFrame.Open();

        V2ResourceManager.Instance.GetObject("menu_open_se", (UnityEngine.Object obj) =>
        {
            AudioManager.Instance.PlaySe((AudioClip)obj);
        });
    }

    public void Close()
    {
        _inputFrame.Close();
        _curtain.gameObject.SetActive(false);

        V2ResourceManager.Instance.GetObject("cancel_se", (UnityEngine.Object obj) =>
        {
            AudioManager.Instance.PlaySe((AudioClip)obj);
        });
    }



    public void OnClickCopyIDButton()
    {
        SECtrl.TapSE_Small_Static();
        // Copies whatever text is shown, which is the fallback message when no ID was stored.
        UniClipboard.SetText(txtTransferId.text);
    }


    public void OnValueChanged()
    {
        StartCoroutine(OnValueChangedCo());
    }
    IEnumerator OnValueChangedCo()
    {
        // The password check runs one frame after the change event rather than during it.
        yield return null;

        bool canOkTap = CheckString(txtTransferPass.text);

        OkBtn.interactable = canOkTap;
    }

    bool CheckString(string str)
    {
        // At least 6 characters enables OK, so 5 keeps it disabled.
        if (str.Length >= 6)
        {
            return true;
        }
        else
        {
            return false;
        }
    }


   



    ///引継ぎ   
    /// 
    public void OnOKTouch()
    {
        StartCoroutine(DoAPI_transfer());
        // The input frame closes while the request is still running, and the curtain stays up
        // until the error or completion window is closed.
        _inputFrame.Close();
    }
    IEnumerator DoAPI_transfer()
    {
       

        String transfeId = txtTransferId.text;
        string transferPw = txtTransferPass.text;

        Debug.Log("引継ぎします！ transfeId：" + transfeId);

        //フォームセットアップ
        WWWForm form = new WWWForm();
        // The request carries uid as a plain form field and params as a JSON object that holds
        // only transferPw.
        JsonData data = new JsonData();
        string uid = TotalDataManager.Instance.playerdatamanager.GetPlayerUID();
        form.AddField("uid", uid);

        data["transferPw"] = (JsonData)transferPw;
        form.AddField("params", data.ToJson());

        //送信しまーす
        yield return StartCoroutine(APIManagerNormal.Instance.APICall(TransferSettingAPICallback, form, "transferSettingAPI"));

        yield return null;
    }

    void TransferSettingAPICallback(JSONNode data)
    {
        Debug.Log("data[status]" + (string)data["status"]);

        // Only a status of exactly "0" counts as success; any other value opens the error window.
        bool isFaild = (string)data["status"] != "0";


        if (isFaild)
        {
            OpenErroWin();
        }
        else
        {
            //事前に入力された文字列を保存する
            OpenCompleteWindow();
        }
    }

    void OpenErroWin()
    {
        error_win.Open();
    }

    /// <summary>
    /// The sound name comes from the caller, so each close button can pick its own effect.
    /// </summary>
    public void OnClickErrorWindowCloseButton(string SEName)
    {

        error_win.Close();
        _curtain.gameObject.SetActive(false);

        V2ResourceManager.Instance.GetObject(SEName, (UnityEngine.Object obj) =>
        {
            AudioManager.Instance.PlaySe((AudioClip)obj);
        });

    }

    void OpenCompleteWindow()
    {
        // The completion window repeats the ID and the password exactly as displayed in the input
        // texts.
        txtTransferCompId.text = txtTransferId.text;
        txtTransferCompPass.text = txtTransferPass.text;
        completeWindow.Open();

        V2ResourceManager.Instance.GetObject("menu_open_se", (UnityEngine.Object obj) =>
        {
            AudioManager.Instance.PlaySe((AudioClip)obj);
        });
    }


    public void OnClickCompleteWindowCloseButton(string SEName)
    {
        completeWindow.Close();
        _curtain.gameObject.SetActive(false);

        V2ResourceManager.Instance.GetObject(SEName, (UnityEngine.Object obj) =>
        {
            AudioManager.Instance.PlaySe((AudioClip)obj);
        });
    }

}
