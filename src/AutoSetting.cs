/*
 * Keeps a 3 by 3 grid of toggle buttons in which each row allows at most one active choice. Start
 * copies the flat ButtonBase array into the ButtonAwake grid row by row, and the click handlers
 * turn a flat button number into a row and column and keep ButtonSituation and each image's active
 * state in step. Start must run before any handler is clicked.
 */
using UnityEngine;
using UnityEngine.UI;


public class AutoSetting : MonoBehaviour
{
    public bool[,] ButtonSituation = new bool[3, 3];
    public Image[] ButtonBase = new Image[9];
    public Image[,] ButtonAwake = new Image[3, 3];


    void Start()
    {
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                // Row-major mapping: flat index 5 becomes row 1, column 2.
                ButtonAwake[i, j] = ButtonBase[i * 3 + j];
            }
        }
    }


    public void SettingButtonOnClick(int Number)
    {
        // Number 7 gives Row 2 and Column 1; the whole row is cleared first so that only the
        // chosen entry stays set.
        int Row = Number / 3;
        int Column = Number % 3;
        for (int i = 0; i < 3; i++)
        {
            ButtonSituation[Row, i] = false;
            ButtonAwake[Row, i].gameObject.SetActive(false);
        }
        ButtonSituation[Row, Column] = true;
        ButtonAwake[Row, Column].gameObject.SetActive(true);
    }

    public void AwakeButtonOnClick(int Number)
    {
        int Row = Number / 3;
        int Column = Number % 3;
        ButtonSituation[Row, Column] = false;
        ButtonAwake[Row, Column].gameObject.SetActive(false);
    }

    public void CancelButtonOnClick()
    {
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                ButtonSituation[i, j] = false;
                ButtonAwake[i, j].gameObject.SetActive(false);
            }
        }
    }


}
