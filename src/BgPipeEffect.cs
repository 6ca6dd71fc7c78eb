/*
 * Spins this transform about its Z axis by speed degrees every frame, so the rate follows the
 * frame rate.
 */
using System;
using UnityEngine;

public class BgPipeEffect : MonoBehaviour
{
    [SerializeField]
    [Range(0f, 1f)]
    private float speed;

    private void Update()
    {
        this.transform.localEulerAngles += new Vector3(0f, 0f, speed);
    }
}
