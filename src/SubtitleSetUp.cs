/*
 * Settings panel for a transparency slider and an on/off notification toggle, kept in PlayerPrefs
 * as a 0–1 float and a 0/1 int. Initialize reads both into working and "Before" copies. The change
 * methods edit only the working values and their texts, CancelChange returns to the "Before"
 * copies, and Save writes back only what differs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubtitleSetUp : MonoBehaviour {
    public Slider SubtitleSlider; //スライドを定義
    public Text SubtitleText; //スライドの値をだすテキスト
    public Text OnText; //通知設定のON
    public Text OffText;    //通知設定のOFF
    public LineUnderText TransparencyLine;
    public LineUnderText OffTextLine;
    public LineUnderText OnTextLine;

    //通知設定オンオフのゲームオブジェクト
    public GameObject NotifOn;
    public GameObject NotifOff;

    //プレイヤーの値（透過度）
    float transparency;
    float transparencyBefore;
    int notifStatus; //0=OFF 1=ON
    int notifStatusBefore; //0=OFF 1=ON

    //開いた時の色、選択されていない時の色
     public Color selectedColor = new Color(1,0,0.5f,1);
    public Color unselectedColor = new Color(0,0.28235295f,0.61960787f,1);

    const string transparencyKey = "menu_transparency";
    const string notifStatusKey = "menu_notifStatus";

	// Use this for initialization
	void Start () {
        Initialize();
	}

    public void Initialize(){
        // The stored fraction is scaled to the slider's 0–100 range; the default 1 gives 100 and a
        // stored 0.5 gives 50.
        transparencyBefore = (int)(PlayerPrefs.GetFloat(transparencyKey,1f)*100);
        transparency = (int)transparencyBefore;
        SubtitleSlider.value = transparency;

        //通知ステータスを取得
        notifStatusBefore = PlayerPrefs.GetInt(notifStatusKey,1);
        Debug.Log(notifStatusBefore);
        notifStatus = notifStatusBefore;
        if(notifStatus == 0){
            NotifOff.SetActive(true);
        }
        else {
            NotifOn.SetActive(true);
        }

        ChangeNotifText(notifStatus);
        ChangeTPText();
    }

    //デフォルトにもどす
    public void SetDefault(){
        SubtitleSlider.value = 100f;
        notifStatus = 1;
        ChangeTPValue();
        NotifOff.SetActive(false);
        NotifOn.SetActive(true);
        // Only updates the working values; nothing is stored until Save.
        ChangeNotifText(1);
    }

    //行動する前の値に変更
    public void CancelChange(){
        SubtitleSlider.value = transparencyBefore;
        ChangeTPValue();
        // Since the status is 0 or 1, one toggle restores the earlier value.
        if(notifStatus != notifStatusBefore)
            ChangeNotifValue();
    }

    public void ChangeTPValue(){
        // Keeps two decimals of the slider value by truncation; a value of 57 stays 57.
        transparency = (int)(SubtitleSlider.value*100) / 100f;
        ChangeTPText();
    }

    private void ChangeTPText(){
        SubtitleText.text = transparency + "%";
        TransparencyLine.DrawLine();
    }

    public void ChangeNotifValue(){
        notifStatus = notifStatus == 0 ? 1 : 0;

        if(notifStatus == 0){
            NotifOff.SetActive(true);
            NotifOn.SetActive(false);
        }
        else {
            NotifOff.SetActive(false);
            NotifOn.SetActive(true);
        }

        ChangeNotifText(notifStatus);
    }

    private void ChangeNotifText(int status){
        if(status == 0){
            OffText.color = selectedColor;
            OnText.color = unselectedColor;
        }
        else{
            OffText.color = unselectedColor;
            OnText.color = selectedColor;
        }
        // The underlines are resized and recoloured after the text colours change, so a line set
        // to follow its text colour picks up the new selection.
        OffTextLine.DrawLine();
        OffTextLine.ChangeColor();
        OnTextLine.DrawLine();
        OnTextLine.ChangeColor();
    }

    //変更を保存
    public void Save(){
        //保存する値が変更前と違うなら保存する
        if(notifStatus != notifStatusBefore){
            PlayerPrefs.SetInt(notifStatusKey,notifStatus);
        }
        if(transparency != transparencyBefore){
            // Stored as a fraction with the decimals dropped, so 57 is saved as 0.57.
            PlayerPrefs.SetFloat(transparencyKey,(int)transparency / 100f);
        }

        //どちらかが変わっているなら保存し、変更前ステータスも変更する
        if(notifStatus != notifStatusBefore || transparency != transparencyBefore){
            notifStatusBefore = notifStatus;
            transparencyBefore = transparency;
            PlayerPrefs.Save();
        }
    }
}
