/*
 * Counts collected items: every 2D trigger entry, from any collider, shows the number object, adds
 * one to ItemCount and hides GetItem.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class ItemCountController : MonoBehaviour
{
    public RectTransform CloseBoxButton;
    public GameObject Get;
    public GameObject GetItem;
    public GameObject ItemNumberObject;
    public int ItemCount = 0;

    public void OnTriggerEnter2D(Collider2D other)
    {
        SetCloseBoxOff();
    }

    public void SetCloseBoxOff()
    {
        ItemNumberObject.SetActive(true);
        ItemCount++;
        GetItem.SetActive(false);
    }
}
