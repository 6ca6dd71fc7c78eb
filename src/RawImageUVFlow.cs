/*
 * Scrolls a RawImage's texture vertically by moving its uvRect y by speed each frame, leaving x,
 * width and height unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class RawImageUVFlow : MonoBehaviour
{
    private RawImage img;

    //テクスチャをスライドさせる速度
    public float speed = 0.01f;

    private void Awake()
    {
        img = GetComponent<RawImage>();
    }

    private void Update()
    {
        img.uvRect = new Rect(img.uvRect.x, img.uvRect.y + this.speed, img.uvRect.width, img.uvRect.height);
    }
}
