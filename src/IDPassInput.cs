/*
 * Gates an OK button on the length of a password field and, on save, copies the fixed user ID and
 * the accepted password into confirmation fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class IDPassInput : MonoBehaviour
{
    public InputField inputfield;
    public Button OKButton;
    public InputField IDInput;
    public InputField compPassInput;
    public InputField compIDInput;
    string userID;
    string password;
    const int lowerCharaLimit = 8;


 

    // Use this for initialization
    void Start()
    {
        userID = "idididid";
        IDInput.text = userID;
    }



    public void EndEdit()
    {
        // Fewer than 8 characters only disables OK; a password kept from an earlier long-enough
        // edit stays stored.
        if (inputfield.text.Length < lowerCharaLimit)
        {
            OKButton.interactable = false;
        }
        else
        {
            password = inputfield.text;
            OKButton.interactable = true;
        }
        


    }

    public void SavePassword()
    {
        compIDInput.text = userID;
        compPassInput.text = password;
    }



}
