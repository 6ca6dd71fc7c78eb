/*
 * Gathers three item images onto the position of a fourth while fading them out, then reveals
 * OnClickPartChange. The first Update after enabling starts Wait, which after 0.1 seconds tweens
 * the three images over ChangeTime. Meanwhile Update lowers a shared alpha every 0.1 seconds.
 * OnDisable restores the colours and the positions saved in Start, and OnEnable clears the flags,
 * so the effect replays on every enable.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ExPowerUpItemPositionChange : MonoBehaviour
{
    public Image[] Item;
    public GameObject OnClickPartChange;
    public Vector3 Positon;
    public Vector3[] PositionBackup;
    private int i;
    [SerializeField]
    private bool awake;
    [SerializeField]
    private bool End;
    public float ChangeTime;
    public float PreTime;
    public float alpha;
    public float x;
    public float StartTime;

    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(0.1f);
        i = 0;
        while (i < 3)
        {
            Item[i].transform.DOMove(this.Positon, ChangeTime);
            i++;
        }
        yield break;
    }

    void Start()
    {
        i = 0;
        while (i < 3)
        {
            PositionBackup[i] = Item[i].transform.position;
            i++;
        }
        // The fourth image only marks the target position, so Item needs at least four entries.
        Positon = Item[3].transform.position;
        alpha = 1;
    }
    void OnEnable()
    {
        awake = false;
        End = false;
    }
    void OnDisable()
    {
        i = 0;
        while (i < 3)
        {
            Item[i].color = new Color(1, 1, 1, 1);
            Item[i].transform.position = PositionBackup[i];
            i++;
        }
        alpha = 1;
    }
    void Update()
    {
        if (End)
        {
            return;
        }
        if (!awake)
        {
            StartCoroutine("Wait");
            PreTime = Time.time + 0.1f;
            StartTime = PreTime;
            awake = true;
        }
        x = Time.time;
        if (x - PreTime > 0.1f)
        {
            PreTime = Time.time;
            i = 0;
            while (i < 3)
            {
                if (alpha > 0)
                {
                    // Lowered once per item, so each 0.1 second tick drops alpha by 0.15 in total
                    // and the three items get slightly different values.
                    alpha -= 0.05f;
                }
                Item[i].color = new Color(1, 1, 1, alpha);
                i++;
            }
        }
        // Fires ChangeTime plus 0.1 seconds after the first Update, matching the Wait delay plus
        // the move.
        if (x - StartTime > ChangeTime + 0.1f)
        {
            OnClickPartChange.SetActive(true);
            End = true;
        }
    }
}
