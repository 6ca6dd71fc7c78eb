using UnityEngine;

/// <summary>
/// The drop images of one item in ScrollDropController, shown one by one as the slider rises.
/// </summary>
[System.Serializable]
public class DropItemClass
{
    public GameObject[] DropItemImage;
}
