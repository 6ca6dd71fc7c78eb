/*
 * Copies one input field's text into another whenever ConnectText is called.
 */
using UnityEngine;

using UnityEngine.UI;

public class StudioInputTextConnector : MonoBehaviour
{
    public InputField InputFieldOri;
    public InputField InputFieldCopy;

    public void ConnectText()
    {
        InputFieldCopy.text = InputFieldOri.text;
    }
}
