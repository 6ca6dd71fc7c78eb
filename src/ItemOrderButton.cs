/*
 * Toggles an order flag between 0 and 1 on each click, showing the matching image and passing the
 * new value to ChangeOrder.
 */
using UnityEngine;

public class ItemOrderButton : MonoBehaviour
{
    public DormItemManager _DormItemManager;
    public GameObject[] OrderButtonImages;
    int order = 1;

    /// <summary>
    /// Restores a saved order without calling ChangeOrder; values other than 0 or 1 hide both
    /// images.
    /// </summary>
    public void SetOrder(int savedorder)
    {
        order = savedorder;
        OrderButtonImages[1].SetActive(order==1);
        OrderButtonImages[0].SetActive(order==0);
    }
        
    public void OnClick()
    {
        if(order==0)
        {
            OrderButtonImages[1].SetActive(true);
            OrderButtonImages[0].SetActive(false);
            order=1;
        }
        else if(order==1)
        {
            OrderButtonImages[1].SetActive(false);
            OrderButtonImages[0].SetActive(true);
            order=0;
        }
        // Still runs when order is neither 0 nor 1, passing it unchanged.
        _DormItemManager.ChangeOrder(order);
    }
}
