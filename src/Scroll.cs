/*
 * Scrolls a mesh's texture to suggest motion, adding RightSpeed/1000 and UpSpeed/1000 to its
 * offset every frame once enabled.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Scroll : MonoBehaviour
{
    public float RightSpeed;
    public float UpSpeed;
    public MeshRenderer MR;
    public GameObject WalkFinishtitle;
    public GameObject SpeedAir;
    public GameObject Dust1, Dust2;
    public float MoveWait = 2.0f;
    private bool BeginMove = false;
    private Vector2 Offset;

    void OnEnable()
    {
        StartCoroutine(WaitForMoving());
    }

    void Update()
    {
        if (BeginMove == true)
        {
            // The step is per frame, so speed depends on frame rate: RightSpeed 1 at 60 fps moves
            // the offset 0.06 per second.
            Offset = new Vector2(Offset.x + RightSpeed / 1000, Offset.y + UpSpeed / 1000);
            MR.material.mainTextureOffset = Offset;
        }
    }

    IEnumerator WaitForMoving()
    {
        // The assignment runs before the yield, so BeginMove is already true when OnEnable
        // returns.
        yield return BeginMove = true;
    }
}
