/*
 * Keeps a quantity between 1 and maxItemNum (999 after Start) and shows it with digit objects:
 * useNum holds 29, indices 0 to 9 for units, 10 to 19 for tens and 20 to 28 for hundreds 1 to 9.
 * Taps step by one, held buttons repeat through Update, and ChangeUseNum redraws digits, button
 * states and digit positions after each change.
 */
using UnityEngine;
using UnityEngine.UI;

public class PresentNumberDirector : MonoBehaviour
{
    public int itemNum;
    public int maxItemNum;
    public bool itemCanAdd;
    public GameObject u1Place;
    public GameObject u10Place;
    public GameObject[] useNum = new GameObject[29];
    public Button PlusButton;
    public Button MinusButton;

    private Vector3 u1PlacePos;
    private Vector3 u10PlacePos;
    private int use1Place;
    private int use10Place;
    private int use100Place;
    private bool pButtonClicked;
    private bool mButtonClicked;
    private int span;


    // Use this for initialization
    void Start()
    {
        maxItemNum = 999;
        itemNum = 1;
        itemCanAdd = true;
        u1PlacePos = u1Place.transform.localPosition;
        u10PlacePos = u10Place.transform.localPosition;
        ChangeUseNum();
    }

    /// <summary>
    /// Example: 123 gives units 3 at index 3, tens 2 at index 12 and hundreds 1 at index 20; all
    /// digits are hidden first so only the current ones show.
    /// </summary>
    public void ChangeUseNum()
    {
        use1Place = itemNum % 10;
        use10Place = (itemNum / 10) % 10;
        use100Place = (itemNum / 100);

        for (int i = 0; i < 29; i++)
        {
            useNum[i].SetActive(false);
        }

        useNum[use1Place].SetActive(true);
        
        // Tens appear only from 10 and hundreds only from 100, so 7 shows a single digit.
        if (itemNum > 9)
        {
            useNum[use10Place + 10].SetActive(true);
        }

        if (itemNum > 99)
        {
            useNum[use100Place + 19].SetActive(true);
        }

        if (itemNum == 1)
        {
            MinusButton.interactable = false;
        }
        
        else
        {
            MinusButton.interactable = true;
        }

        if (itemNum < maxItemNum)
        {
            itemCanAdd = true;
            PlusButton.interactable = true;
        }
        
        else
        {
            itemCanAdd = false;
            PlusButton.interactable = false;
        }

		u1PlacePos = u1Place.transform.localPosition;
        u10PlacePos = u10Place.transform.localPosition;

        // The units and tens groups move to a fixed x per digit count, from -75 for one digit to
        // -63 and -75 for three.
        if (itemNum < 10)
        {
            u1PlacePos.x = -75;
            u1Place.transform.localPosition = u1PlacePos;
        }
        
        else if (itemNum < 100)
        {
            u1PlacePos.x = -69;
            u1Place.transform.localPosition = u1PlacePos;
            u10PlacePos.x =  -81;
            u10Place.transform.localPosition = u10PlacePos;
        }
        
        else
        {
            u1PlacePos.x = -63;
            u1Place.transform.localPosition = u1PlacePos;
            u10PlacePos.x = -75;
            u10Place.transform.localPosition = u10PlacePos;
        }
    }

    public void PlusButtonOnClick()
    {
        if (itemCanAdd)
        {
            itemNum++;
            ChangeUseNum();
        }
    }

    /// <summary>
    /// A long press only arms when a step is possible at that moment.
    /// </summary>
    public void BeginPButtonLongClick()
    {
        if (itemCanAdd)
        {
            pButtonClicked = true;
        }
    }

    public void EndPButtonLongClick()
    {
        pButtonClicked = false;
        span = 0;
    }

  
    public void MinusButtonOnClick()
    {
        if (itemNum > 1)
        {
            itemNum--;
            ChangeUseNum();
        }
    }

    public void BeginMButtonLongClick()
    {
        if (itemNum > 1)
        {
            mButtonClicked = true;
        }
    }

	public void EndMButtonLongClick()
	{
		mButtonClicked = false;
		span = 0;
	}


    /// <summary>
    /// Held buttons repeat once span passes 40 frames, then every 3 frames since span drops to 38;
    /// at a limit nothing changes while the flag stays set.
    /// </summary>
    void Update()
    {
        if (pButtonClicked)
        {
            span++;

            if (span > 40)
            {
                if (itemCanAdd)
                {
                    itemNum++;
                    ChangeUseNum();
                    span = 38;
                }
            }
        }

       
        else if (mButtonClicked)
        {
            span++;

            if (span > 40)
            {
                if (itemNum > 1)
                {
                    itemNum--;
                    ChangeUseNum();
                    span = 38;
                }
            }
        }
    }
}
