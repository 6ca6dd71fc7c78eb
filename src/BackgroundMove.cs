/*
 * Moves three background images in an endless loop. Move tweens each image to its x target in
 * MoveEndValue over MoveTime, and Reset waits that long, snaps every image back by MoveEndValue[1]
 * almost instantly, then calls Move again. Background and MoveEndValue need at least three
 * entries.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

public class BackgroundMove : MonoBehaviour
{
    public Image[] Background;
    public float MoveTime;
    public float[] MoveEndValue;

    // Start is called before the first frame update
    void Start()
    {
        Move();
    }

    private void Move()
    {

        Debug.Log(" Moved");
        for(var i =0; i< 3; i++)
        {
            Background[i].gameObject.transform.DOMove(new Vector3(MoveEndValue[i], 0f, 100f), MoveTime, true);

        }
        StartCoroutine(Reset());

    }
    private IEnumerator Reset()
    {
        yield return new WaitForSeconds(MoveTime);
        Debug.Log(" Returned");
        for (var i = 0; i < 3; i++)
        {
            // Example: targets 10, 20 and 30 snap to -10, 0 and 10, so the middle image returns to
            // x 0.
            Background[i].gameObject.transform.DOMove(new Vector3(MoveEndValue[i] - MoveEndValue[1], 0f, 100f), 0.01f, true);
        }
        Move();
    }
    // Update is called once per frame
    void Update()
    {

    }
}
