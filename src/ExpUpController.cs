/*
 * When TicketNumberOnValueChange has been called, reads three power-up ticket counts from text
 * fields on the next Update. It converts them into an Exp total and enables DecideButton only if
 * at least one count is positive.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ExpUpController : MonoBehaviour
{
    public Button DecideButton;
    [SerializeField]
    private int[] TicketNumber;
    [SerializeField]
    private bool OnValueChange;
    [SerializeField]
    private int i;
    public int Exp;
    [SerializeField]
    private int IsZero;
    public Text[] PowerUpTicketText;
    public ExpUpController()
    {
    }
    private void Start()
    {
        DecideButton.interactable = false;
        OnValueChange = false;
    }
    public void TicketNumberOnValueChange()
    {
        OnValueChange = true;
    }
    private void Update()
    {
        if (OnValueChange)
        {
            IsZero = 0;
            i = 0;
            while (i < 3)
            {
                if (PowerUpTicketText[i].text == string.Empty)
                {
                    TicketNumber[i] = 0;
                }
                else
                {
                    // Text that is not an integer, such as a minus sign
                    // alone, counts as zero.
                    int.TryParse(PowerUpTicketText[i].text, out TicketNumber[i]);
                }
                if (TicketNumber[i] > 0)
                {
                    DecideButton.interactable = true;
                }
                else
                {
                    IsZero++;
                }
                i++;
            }
            // When all three counts are zero or below, the button is turned off.
            if (IsZero == 3)
            {
                DecideButton.interactable = false;
            }
            // Tickets are weighted 10, 100 and 1000. Example: counts 2, 1 and 0 give 20 + 100 =
            // 120.
            Exp = TicketNumber[0] * 10 + TicketNumber[1] * 100 + TicketNumber[2] * 1000;
            OnValueChange = false;
        }
    }
}
