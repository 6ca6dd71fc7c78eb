/*
 * Shows the outcome popup for a lucky return ID. Init hides the popup for IDs 9, 12 and 14 and
 * scales it in otherwise. It wires the close logic into every button once, then, per ID, lights a
 * corner image and either applies a reward, spawns a copy of the template set by
 * SetSpawningObject, or writes an extension message. SetSpawningObject has to run before Init for
 * the IDs that spawn. Closing, by a tap or by OnOkTap, scales the popup out, clears what Init
 * showed and sets isFinished, which waitTillConfirmIsPressed waits for before running its
 * callback.
 */
using System.Collections;
using System.Collections.Generic;
using fentaNor;
using Data;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ImproSuccessConfirmation: MonoBehaviour
{
    /// <summary>
    /// Every button gets the same close listener; OnOkTap triggers the one at index 0.
    /// </summary>
    [SerializeField] Button[] _activeButtons;
    [SerializeField] Text _successConfirmationText;
    RectTransform _parent;
    /// <summary>
    /// Destroyed on close. Cases that spawn nothing leave this field unchanged.
    /// </summary>
    GameObject _currentGameobject;  //!< spawned gameobject
    /// <summary>
    /// Index 1 is lit for IDs 1 to 5, and index 0 for the other IDs that light one. Closing hides
    /// all of them.
    /// </summary>
    [SerializeField] GameObject[] m_corderImage;
    bool _isFever = false;
    /// <summary>
    /// Inactive template from SetSpawningObject; Init instantiates copies of it under this popup.
    /// </summary>
    GameObject _spawnResult;
    /// <summary>
    /// Cleared when the popup is shown and set by the close listener. For IDs 9, 12 and 14, Init
    /// leaves it at its previous value.
    /// </summary>
    private bool isFinished = false;
    private bool _listenersAdded = false;

    public ImproSuccessConfirmation()
    {
    }
    public void Init(int _luckyID)
    {
        // Runs for every ID, including those that keep the popup hidden.
        SingletonMonoBehaviour<ImproSceneManager>.Instance.SetCurtainState(false);
        if(_luckyID != 9 && _luckyID != 12 && _luckyID != 14)
        {
            gameObject.SetActive(true);
            // Grows over 0.3 s from whatever scale the last close left, normally zero, to full
            // size.
            gameObject.GetComponent<RectTransform>().DOScale(Vector2.one, 0.3f);
            isFinished = false;
        }
        else {
            gameObject.SetActive(false);
        }

        // Listeners are added on the first Init only, so one tap runs the close logic once.
        for(int i = 0; !_listenersAdded && i < _activeButtons.Length; i++)
        {
            _activeButtons[i].onClick.AddListener(() => {
                SingletonMonoBehaviour<ImproSceneManager>.Instance.PlayTouchSEMenu();
                // Only the deactivation waits for the 0.3 s shrink. The cleanup below and
                // isFinished run at once, so a waiting callback can fire while the popup is still
                // shrinking.
                gameObject.GetComponent<RectTransform>().DOScale(Vector2.zero, 0.3f).OnComplete(() => {
                    gameObject.SetActive(false);
                    return;
                });
                for(int j = 0; j < m_corderImage.Length; j++)
                {
                    m_corderImage[j].SetActive(false);
                }
                _successConfirmationText.text = " ";

                if(_currentGameobject != null) {
                    Destroy(_currentGameobject);
                }

                if(_isFever)
                {
                    _isFever = false;
                    // Destroy is deferred to the end of the frame, so after child 3 is removed,
                    // the call for child 4 still reaches the original fifth child.
                    Destroy(gameObject.transform.GetChild(3).gameObject);
                    Destroy(gameObject.transform.GetChild(4).gameObject);
                }
                isFinished = true;
                return;
            });
        }
        _listenersAdded = true;

        // IDs 9 and 12 have no case, so they reach default and log an error even though the popup
        // is hidden. ID 14 only logs.
        switch(_luckyID)
        {
            case 1:
                Debug.Log("【リターンID=アイテムID】のアイテムを【リターン数】獲得");
                m_corderImage[1].SetActive(true);
                // _returnCodeShare is parsed as the count, e.g. "3" adds 3 to the held item count.
                // Non-numeric text makes int.Parse throw after the corner image is lit but before
                // the copy is spawned.
                SingletonMonoBehaviour<ImproSceneManager>.Instance.itemCurrentPossessionCount 
                        += int.Parse(SingletonMonoBehaviour<ImproSceneManager>.Instance._returnCodeShare);
                GameObject _spawn1 = Instantiate(_spawnResult, gameObject.GetComponent<RectTransform>());
                // Every spawning case activates its copy first, since the template is kept
                // inactive, and then calls the copy's own setup method.
                _spawn1.SetActive(true);
                _spawn1.GetComponent<ImproItemGet>().CleanUP();
                _currentGameobject = _spawn1;
                break;
            case 2:
                Debug.Log("通貨1を【リターン数】獲得");
                m_corderImage[1].SetActive(true);
                GameObject _spawn2 = Instantiate(_spawnResult, gameObject.GetComponent<RectTransform>());
                _spawn2.SetActive(true);
                string s = "ピース";
                // Cases 2 to 4 differ only in the fixed label passed by reference to SetSuccess.
                _spawn2.GetComponent<ImproItemCoins>().SetSuccess(ref s);
                _currentGameobject = _spawn2;
                break;
            case 3:
                Debug.Log("通貨2を【リターン数】獲得");
                m_corderImage[1].SetActive(true);
                GameObject _spawn3 = Instantiate(_spawnResult, gameObject.GetComponent<RectTransform>());
                _spawn3.SetActive(true);
                string _s3 = "レアピース";
                _spawn3.GetComponent<ImproItemCoins>().SetSuccess(ref _s3);
                _currentGameobject = _spawn3;
                break;
            case 4:
                Debug.Log("通貨3を【リターン数】獲得");
                m_corderImage[1].SetActive(true);
                GameObject _spawn4 = Instantiate(_spawnResult, gameObject.GetComponent<RectTransform>());
                _spawn4.SetActive(true);
                string s4 = "クラウンスター";
                _spawn4.GetComponent<ImproItemCoins>().SetSuccess(ref s4);
                _currentGameobject = _spawn4;
                break;
            case 5:
                Debug.Log("イベント通貨を【リターン数】獲得");
                m_corderImage[1].SetActive(true);
                GameObject _spawn5 = Instantiate(_spawnResult, gameObject.GetComponent<RectTransform>());
                _spawn5.SetActive(true);
                var master_table = SingletonMonoBehaviour<TotalDataManager>.Instance.Table_Events;
                // The label for case 5 comes from the event table row for the player's current
                // EventID.
                int _code = SingletonMonoBehaviour<TotalDataManager>.Instance.TakeData.TakeInt("PlayerBasicInfo", "EventID");
                var s_5 = master_table.LineData(_code).event_point_name;
                _spawn5.GetComponent<ImproItemCoins>().SetSuccess(ref s_5);
                _currentGameobject = _spawn5;
                break;
            case 6:
                Debug.Log("スタミナ1を【リターン数】獲得");
                m_corderImage[0].SetActive(true);
                GameObject _spawn6 = Instantiate(_spawnResult, gameObject.GetComponent<RectTransform>());
                _spawn6.SetActive(true);
                // IDs 6 and 7 run identical code.
                _spawn6.GetComponent<ImproItemStamina>().UpdateStamniaInformation();
                _spawn6.GetComponent<ImproItemStamina>().CleanUpResult();
                _currentGameobject = _spawn6;
                break;
            case 7:
                Debug.Log("スタミナ2を【リターン数】獲得");
                m_corderImage[0].SetActive(true);
                GameObject _spawn7 = Instantiate(_spawnResult, gameObject.GetComponent<RectTransform>());
                _spawn7.SetActive(true);
                _spawn7.GetComponent<ImproItemStamina>().UpdateStamniaInformation();
                _spawn7.GetComponent<ImproItemStamina>().CleanUpResult();
                _currentGameobject = _spawn7;
                break;
            case 8:
                Debug.Log("フィーバー値を【リターン数】獲得");
                m_corderImage[0].SetActive(true);
                // The fever amount is parsed and added here, before the copy is spawned.
                int _reward8 = int.Parse(SingletonMonoBehaviour<ImproSceneManager>.Instance._returnCodeShare);
                SingletonMonoBehaviour<ImproSceneManager>.Instance.IncreaseFeverCount(_reward8);
                GameObject _spawn8 = Instantiate(_spawnResult, gameObject.GetComponent<RectTransform>());
                _spawn8.gameObject.SetActive(true);
                _spawn8.GetComponent<ImproItemFever>().CleanUp();
                _currentGameobject = _spawn8;
                break;
            case 10:
                Debug.Log("(めちゃ)フィーバーの時間を【リターン数】秒延長");
                m_corderImage[0].SetActive(true);
                // Extension cases spawn nothing; they write their message into the popup's own
                // text instead.
                SingletonMonoBehaviour<ImproSceneManager>.Instance.setTimeFever();

                int result10 = SingletonMonoBehaviour<ImproSceneManager>.Instance.takeData.TakeInt("PlayerGameInfo", "G1FeverStatusCode");

                // The return value is taken as seconds and shown in whole minutes by integer
                // division, e.g. "150" shows 2 and "59" shows 0.
                int _minute10 = int.Parse(SingletonMonoBehaviour<ImproSceneManager>.Instance._returnCodeShare) / 60;
                // Only the BASIC and SUPER statuses write a message. Any other status leaves the
                // text as the last close set it.
                if(result10 == (int)FeverStatus.BASIC)
                {
                    _successConfirmationText.text = IFCode.ColorStartPink + "FEVER</color>が" + IFCode.ColorStartPink 
                                                            + _minute10  + "分</color>延長されました!";
                    SingletonMonoBehaviour<ImproSceneManager>.Instance.ResetHappyOrFeverEffect(false);
                }
                else if(result10 == (int)FeverStatus.SUPER)
                {
                    _successConfirmationText.text = IFCode.ColorStartPink + "SUPER FEVER</color>が" + IFCode.ColorStartPink
                                                            + _minute10  + "分</color>延長されました!";
                    SingletonMonoBehaviour<ImproSceneManager>.Instance.SetSuperFeverBanner();
                }
                break;
            case 11:
                Debug.Log("ハッピー値を【リターン数】獲得");
                m_corderImage[0].SetActive(true);
                GameObject _spawn11 = Instantiate(_spawnResult, gameObject.GetComponent<RectTransform>());
                _spawn11.gameObject.SetActive(true);
                _spawn11.GetComponent<ImproItemHappy>().BrushUp();
                _currentGameobject = _spawn11;
                break;
            case 13:
                Debug.Log("(めちゃ)ハッピーの時間を【リターン数】秒延長");
                m_corderImage[0].SetActive(true);
                // Same flow as case 10, but with the happy status; ResetHappyOrFeverEffect gets
                // true here and false there.
                SingletonMonoBehaviour<ImproSceneManager>.Instance.setTimeHappy();

                int _minute13 = int.Parse(SingletonMonoBehaviour<ImproSceneManager>.Instance._returnCodeShare) / 60;
                int result13 = SingletonMonoBehaviour<ImproSceneManager>.Instance.takeData.TakeInt("PlayerGameInfo", "G1HappyStatusCode");
                if(result13 == (int)FeverStatus.BASIC)
                {
                    _successConfirmationText.text = IFCode.ColorStartPink + "HAPPY</color>が" + IFCode.ColorStartPink 
                                                            + _minute13  + "分</color>延長されました!";
                    SingletonMonoBehaviour<ImproSceneManager>.Instance.ResetHappyOrFeverEffect(true);
                }
                else if(result13 == (int)FeverStatus.SUPER)
                {
                    _successConfirmationText.text = IFCode.ColorStartPink + "SUPER HAPPY</color>が" + IFCode.ColorStartPink
                                                            + _minute13  + "分</color>延長されました!";
                    SingletonMonoBehaviour<ImproSceneManager>.Instance.SetSuperHappyBanner();
                }
                break;
            case 14:
                Debug.Log("トリップをユーフォリアにUP");
                break;
            case 15:
                Debug.Log("トリップ/ユーフォの時間を【リターン数】秒延長");
                m_corderImage[0].SetActive(true);
                // This case also calls setTimeFever, but it reads G1EuphoriaStatus and shows text
                // only for HEAVEN or EUPHORIA.
                SingletonMonoBehaviour<ImproSceneManager>.Instance.setTimeFever();

                int _minute15 = int.Parse(SingletonMonoBehaviour<ImproSceneManager>.Instance._returnCodeShare) / 60;
                int result15 = SingletonMonoBehaviour<ImproSceneManager>.Instance.takeData.TakeInt("PlayerGameInfo", "G1EuphoriaStatus");

                if(result15 == (int)EuStatus.HEAVEN)
                {
                    _successConfirmationText.text = IFCode.ColorStartPink + "HEAVEN</color>が" + IFCode.ColorStartPink 
                                                            + _minute15  + "分</color>延長されました!";
                    SingletonMonoBehaviour<ImproSceneManager>.Instance.SetHeavenBanner();
                }
                else if(result15 == (int)EuStatus.EUPHORIA)
                {
                    _successConfirmationText.text = IFCode.ColorStartPink + "EUPHORIA</color>が" + IFCode.ColorStartPink
                                                            + _minute15  + "分</color>延長されました!";
                    SingletonMonoBehaviour<ImproSceneManager>.Instance.SetEuphoriaBanner();
                    // Only the EUPHORIA branch clears isCurrentExtensionTime.
                    SingletonMonoBehaviour<ImproSceneManager>.Instance.isCurrentExtensionTime = false;
                }
                break;
            case 16:
                Debug.Log("ユーザーランク経験値を下記算出値分獲得 || 現在ランク * 100 * 【リターン数】");
                m_corderImage[0].SetActive(true);
                GameObject _spawn16 = Instantiate(_spawnResult, gameObject.GetComponent<RectTransform>());
                _spawn16.SetActive(true);
                _spawn16.GetComponent<ImproItemRank>().CleanUpCodeResult();
                _currentGameobject = _spawn16;
                break;
            case 17:
                Debug.Log("カードレベル経験値を下記算出値分獲得 || 対象カードの現在レベル * 500 * 【リターン数】");
                m_corderImage[0].SetActive(true);
                GameObject _spawn17 = Instantiate(_spawnResult, gameObject.GetComponent<RectTransform>());
                _spawn17.SetActive(true);
                _spawn17.GetComponent<ImproItemCtExp>().CleanUp();
                _currentGameobject = _spawn17;
                break;
            case 18:
                Debug.Log("カード親密度経験値を【リターン数】獲得");
                m_corderImage[0].SetActive(true);
                GameObject _spawn18 = Instantiate(_spawnResult, gameObject.GetComponent<RectTransform>());
                _spawn18.SetActive(true);
                _spawn18.GetComponent<ImproItemIntimicy>().CleanUp();
                _currentGameobject = _spawn18;
                break;
            case 19:
                Debug.Log("カードパラメータ1を【リターン数】獲得");
                m_corderImage[0].SetActive(true);
                // IDs 19 to 21 run identical code.
                GameObject _spawn19 = Instantiate(_spawnResult, gameObject.GetComponent<RectTransform>());
                _spawn19.SetActive(true);
                _spawn19.GetComponent<ImproItemParams>().CleanUp();
                _currentGameobject = _spawn19;
                break;
            case 20:
                Debug.Log("カードパラメータ2を【リターン数】獲得");
                m_corderImage[0].SetActive(true);
                GameObject _spawn20 = Instantiate(_spawnResult, gameObject.GetComponent<RectTransform>());
                _spawn20.SetActive(true);
                _spawn20.GetComponent<ImproItemParams>().CleanUp();
                _currentGameobject = _spawn20;
                break;
            case 21:
                Debug.Log("カードパラメータ3を【リターン数】獲得");
                m_corderImage[0].SetActive(true);
                GameObject _spawn21 = Instantiate(_spawnResult, gameObject.GetComponent<RectTransform>());
                _spawn21.SetActive(true);
                _spawn21.GetComponent<ImproItemParams>().CleanUp();
                _currentGameobject = _spawn21;
                break;
            default:
                Debug.LogError("現在リターン値はございません");
                break;
        }
        return;
    }

    public void SetSpawningObject(ref GameObject _spawn)
    {
        // A null argument is ignored and the earlier template stays.
        if(_spawn == null) {
            return;
        }
        _spawnResult = _spawn;  //!  spawned gameobject
        // Kept inactive so the template itself never shows; Init activates each copy.
        _spawnResult.SetActive(false);
    }

    void adjustHeightOFText()
    {
        var resolution = _successConfirmationText.GetComponent<RectTransform>();
        resolution.anchoredPosition = new Vector2(0, -50);
    }

    public IEnumerator waitTillConfirmIsPressed(UnityAction _callback)
    {
        // Must be started as a coroutine. It checks isFinished once per frame and runs the
        // callback once it turns true.
        yield return new WaitUntil(() => isFinished);
        _callback();
    }

    public void SetSpawnIconForResult(ref GameObject _refObj)
    {
        return;
    }

    public void CallBack(UnityAction _callback)
    {
        return;
    }

    public void OnOkTap()
    {
        // Invokes the first button's onClick, running the same close logic as a tap. This needs at
        // least one button and an earlier Init that added the listener.
        Button button = this._activeButtons[0];
        button.onClick.Invoke();
        return;
    }
}
