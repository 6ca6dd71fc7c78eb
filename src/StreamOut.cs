/*
 * Emits a countdown through OnTimeChanged, which exposes a Subject. The coroutine started in Start
 * pushes one string per second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class StreamOut : MonoBehaviour
{
    private Subject<string> timerSubject = new Subject<string>();
    public IObservable<string> OnTimeChanged { get { return timerSubject; } }

    private void Start()
    {
        StartCoroutine(TimerCoroutine());
    }

    // Update is called once per frame
    private void Update()
    {

    }

    // カウントダウンタイマーコルーチン
    private IEnumerator TimerCoroutine()
    {
        int time = 100;
        while (time > 0)
        {
            // Decrementing before emitting sends 99 first and 0 last, 100 values in all, and then
            // the coroutine ends.
            time--;
            // 流す
            timerSubject.OnNext(time.ToString());
            yield return new WaitForSeconds(1f);
        }
    }
}
