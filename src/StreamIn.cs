/*
 * Listens to a StreamOut countdown from Start. Every value it emits runs Test and is then written
 * into the Text. A stream error is logged with this component as its context.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UniRx;
using UniRx.Triggers;

public class StreamIn : MonoBehaviour
{
    [SerializeField]
    private StreamOut timeCounter;

    [SerializeField]
    private Text countertext;

    public int flag { get; set; }

    private void Start()
    {
        //　購読、受信
        timeCounter.OnTimeChanged
            .Subscribe(time =>
            {
                Test();
                countertext.text = time;
            }, error => Debug.LogError("error", this));


        var clickStream = this.UpdateAsObservable()
            .Where(_ => Input.GetMouseButtonDown(0));
    }

    private void Update()
    {

    }

    public void Test()
    {

    }
}
