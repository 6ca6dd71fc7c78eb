/*
 * Text entry dialog for one profile field. Initialize sets the title, limits and starting text and
 * opens the window. Update enables OK each frame while the length fits the limits. The OK handler
 * rechecks the length, screens changed text for NG words, stores and saves the profile, then
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;
using Data;

public class ProfileInputWindow : MonoBehaviour {
    //ウィンドウと入れるテキストのインポート
    [SerializeField] 
    SystemWindow _inputWindow;
    [SerializeField]
    Text _titleText;    //入力フォームのタイトル
    [SerializeField]
    Text _restrictionText;  //制限テキスト
    [SerializeField]
    InputField _inputField; //入力フォーム
    [SerializeField]
    Button _okButton;

    //プロフィールマネージャー
    [SerializeField]
    ProfileManager _profileManager;

    //入力する種別
    ProfileManager.InputType _type;

    int _inputMax;  //最大入力可能数
    int _inputMin;  //最小入力必須数


    //初期化
    public void Initialize(ProfileManager.InputType type){
        _type = type;
        
        _inputField.text = _profileManager.GetInputText(type); //入力フィールド文字取得

        // Starts disabled; Update turns it on from the next frame if the prefilled text already
        // fits.
        _okButton.interactable = false;

        //種別によって最大最小入力数を変更
        switch( type ){
            case ProfileManager.InputType.Nickname:
            _titleText.text = "ユーザー名入力";
            _inputMax = 10;
            _inputMin = 1;
            break;
            case ProfileManager.InputType.FirstName:
            _titleText.text = "主人公名(名)入力";
            _inputMax = 10;
            _inputMin = 1;
            break;
            case ProfileManager.InputType.FamilyName:
            _titleText.text = "主人公名(氏)入力";
            _inputMax = 10;
            _inputMin = 1;
            break;
            case ProfileManager.InputType.Comment:
            _titleText.text = "コメント入力";
            _inputMax = 20;
            _inputMin = 1;
            break;
        }

        //多少の変更に耐えられるよう余裕をもたせる
        _inputField.characterLimit = _inputMax + 10;

        _restrictionText.text = "※" + _inputMin.ToString() + "文字以上" + _inputMax.ToString() + "文字以下で入力してください";

        //ウィンドウオープン
        _inputWindow.Open();
    }

    //各フレーム、クリアの判定を行う
    void Update(){
        int length = _inputField.text.Length;
        // Inclusive range: with min 1 and max 20, lengths 1 to 20 enable OK and an empty field
        // disables it.
        if(_inputMin <= length && length <= _inputMax)
            _okButton.interactable = true;
        else
            _okButton.interactable = false;
    }

    //決定ボタンで、決定された時プロフィールを更新し、保存する
    public void OnClickOKButton(){
        string tex = _inputField.text;
        int length = _inputField.text.Length;
        
        //クリアしていない時は処理を終了
        if(!((_inputMin <= length) && (length <= _inputMax))){
            return;
        }

        //テキストが変化したら値を入れる
        if(_profileManager.GetInputText(_type) != tex){
            //もしテキストがNGに引っかかるなら処理しない
            if(WordChecker.CheckNGWords(tex)){
                _profileManager.ShowWorningNGWordWindow();
                return;
            }

            _profileManager.SetInputText(_type,tex);

        }
        
        //プロフィールを保存し、ウィンドウを閉じる
        _profileManager.SaveProfile();
        _inputWindow.Close();
    }


    //キャンセルボタンが押されたら更新せず終了
    public void OnClickCancelButton(){
        _inputWindow.Close();
    }
}
