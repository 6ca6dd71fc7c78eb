/*
 * Drives a two-step registration dialog. StartRegister clears both result flags, opens the name
 * window and waits frame by frame until Flag_RegisterProcessDone becomes 1. Entering a name stores
 * the three inputs and opens the birthday window, and entering a valid birthday stores 1-based
 * month and day and sets both flags to 1. Cancelling the name window sets only the done flag, so
 * success stays 0, and unlocks the title buttons through the TitleSceneManager found in Start.
 * Cancelling the birthday window hides only that window, so the name window stays open and the
 * wait goes on.
 */
using System.Collections;
using UnityEngine;


public class RegisterWindowController : MonoBehaviour
{
    private Title.TitleSceneManager manager;
    [SerializeField] private TextController WarningMessageBirth = default;
    [SerializeField] private TextController WarningMessageName = default;
    [SerializeField] private WindowController RegisterWindow_Birth = default;
    [SerializeField] private WindowController RegisterWindow_Name = default;
    //0はまだ返してない、1が返した。
    public int Flag_RegisterProcessDone = 0;
    public int Flag_ResgisterSuccess = 0;  // 1は成功、0は失敗

    [SerializeField] private DropdownController DropBirthMonth = default;
    [SerializeField] private DropdownController DropBirthDay = default;
    [SerializeField] private InputFieldController InputNickName = default;
    [SerializeField] private InputFieldController InputFirstName = default;
    [SerializeField] private InputFieldController InputLastName = default;
    /// <summary>
    /// Month and day are stored 1-based. Dropdown index 0 becomes month 1.
    /// </summary>
    public int tmp_birth_month;
    public int tmp_birth_day;
    public string tmp_nickname;
    public string tmp_lastname;
    public string tmp_firstname;
    public void ResetNameUI()
    {
        InputNickName.SetInput("ニックネーム（8文字内）");
        InputFirstName.SetInput("ニックネーム（8文字内）");
        InputLastName.SetInput("ニックネーム（8文字内）");
        WarningMessageName.SetText(".");
    }
    public void ResetBirthUI()
    {
        DropBirthMonth.SetValue(0);
        // Day index 14 is the 15th, which matches the defaults of 1 and 15 written by
        // ClickCancelBirthButton.
        DropBirthDay.SetValue(14);
        WarningMessageBirth.SetText(".");
    }
    public void ClickCancelNameButton()
    {
        //戻る。
        ResetNameUI();
        tmp_firstname = string.Empty;
        tmp_lastname = string.Empty;
        tmp_nickname = string.Empty;
        RegisterWindow_Name.gameObject.SetActive(false);
        Flag_RegisterProcessDone = 1;
        // Gives title input back to the manager, because the name window was the first step of
        // registration.
        manager.Flag_Title_Button_Lock = false;
    }
    public void ClickCancelBirthButton()
    {
        //戻る。

        ResetBirthUI();
        tmp_birth_month = 1;
        tmp_birth_day = 15;
        // Does not set Flag_RegisterProcessDone, so StartRegister keeps waiting while the name
        // window is still shown.
        RegisterWindow_Birth.gameObject.SetActive(false);
    }
    public void ClickEnterBirthButton()
    {
        if (CheckBirth() != 0)
        {
            WarningMessageBirth.SetText("有効な誕生日入力してください");
        }
        else
        {
            Debug.Log("Get Birth !");
            // The dropdowns are 0-based, so 1 is added. For example, month index 1 and day index
            // 27 give 2/28.
            tmp_birth_day = DropBirthDay.GetValue() + 1;
            tmp_birth_month = DropBirthMonth.GetValue() + 1;
            Debug.Log("Get Birthday:" + tmp_birth_month + "/" + tmp_birth_day);
            Flag_RegisterProcessDone = 1;
            Flag_ResgisterSuccess = 1;
            // Both windows close only after a successful birthday entry, which ends the wait in
            // StartRegister.
            RegisterWindow_Name.gameObject.SetActive(false);
            RegisterWindow_Birth.gameObject.SetActive(false);
        }
    }
    public void ClickEnterNameButton()
    {
        // 0 accepts the name and 1 shows a warning. Any other value does nothing.
        int tmp = CheckName();
        if (tmp == 0)
        {
            Debug.Log("Get Naming !");
            tmp_firstname = InputFirstName.GetInput();
            tmp_lastname = InputLastName.GetInput();
            tmp_nickname = InputNickName.GetInput();
            Debug.Log("Get Naming :" + tmp_nickname + " / " + tmp_lastname + " / " + tmp_firstname);
            RegisterWindow_Birth.gameObject.SetActive(true);
        }
        else if (tmp == 1)
        {
            WarningMessageBirth.SetText("有効な名前入力してください");
        }
    }
    public int CheckName()
    {
        return 0;
    }
    public int CheckBirth()
    {
        // Both indices are 0-based, so each limit is the index of the month's last day. The limit
        // is 30 for 31-day months, 28 for February (the 29th is allowed) and 29 for 30-day months.
        // For example, month index 3 (April) with day index 30 (the 31st) returns 1, which means
        // invalid. An unknown month index also returns 1.
        switch (DropBirthMonth.GetValue())
        {
            case 0:
            case 2:
            case 4:
            case 6:
            case 7:
            case 9:
            case 11:

                return (30 < DropBirthDay.GetValue()) ? 1 : 0;
            case 1:
                return (28 < DropBirthDay.GetValue()) ? 1 : 0;
            case 3:
            case 5:
            case 8:
            case 10:
                return (29 < DropBirthDay.GetValue()) ? 1 : 0;
            default:
                return 1;
        }
    }

    public  IEnumerator StartRegister()
    {
        Flag_RegisterProcessDone = 0;
        Flag_ResgisterSuccess = 0;
        RegisterWindow_Name.gameObject.SetActive(true);
        // Yielding an int makes Unity resume the coroutine on the next frame, so this polls once
        // per frame.
        while (Flag_RegisterProcessDone == 0)
        {
            yield return Flag_RegisterProcessDone;
        }
    }
    private void Start()
    {
        // Main Camera must carry a TitleSceneManager, because ClickCancelNameButton uses this
        // reference.
        manager = GameObject.Find("Main Camera").GetComponent<Title.TitleSceneManager>();
    }
    }
