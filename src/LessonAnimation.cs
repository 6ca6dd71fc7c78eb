/*
 * Plays the lesson result sequence and shows the earned score. BeginAnimation puts everything on
 * one DOTween timeline. Particles switch on and twenty Note objects fly staggered paths through
 * NoteMove. ShrinkNotes, SpreadNotes and GatherNotes then move every note at once, and SpreadLight
 * widens the light. NotesOff and the particle shutdown reset the scene before ResultAnimation is
 * shown. ResultFrameOpen is called separately: it turns ObtainPoint into per-digit image objects
 * and then zeroes the point total.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System.Collections.Generic;

public class LessonAnimation : MonoBehaviour
{
    public CardListDirector _CardListDirector;
    public GameObject resultFrame, ResultAnimation;
    /// <summary>
    /// Each place array holds one object per digit value and is indexed by the digit;
    /// ResultFrameOpen reads indices 0 to 9 of the six lower places.
    /// </summary>
    public GameObject[] e1Place;
    public GameObject[] e10Place;
    public GameObject[] e100Place;
    public GameObject[] e1000Place;
    public GameObject[] e10000Place;
    public GameObject[] e100000Place;
    /// <summary>
    /// Unlike the others, this array is indexed by the digit minus one, so its first entry stands
    /// for 1.
    /// </summary>
    public GameObject[] e1000000Place;
    public GameObject StarParticle1;
    public GameObject StarParticle2;
    public GameObject StarParticle3;
    public GameObject StarParticle4;
    public GameObject SphereParticle1;
    public GameObject SphereParticle2;
    public GameObject SphereParticle3;
    private Sequence seq;
    /// <summary>
    /// Reassigned by each note-wide step; earlier sequences keep playing after their reference is
    /// replaced.
    /// </summary>
    private Sequence seq2;
    /// <summary>
    /// One sequence slot per note, indexed by note number, so BeginAnimation needs Note to hold at
    /// least 20 entries.
    /// </summary>
    private Sequence[] noteSeq = new Sequence[20];
    public GameObject[] Note;
    private Vector3 spot1, spot2, spot3, spot4, spot5;
    private Vector3 smallSize, largeSize, tinySize;
    private Vector3 rot;
    public Light this_light;
    public int resultID;

    void Start()
    {
        // spot2 to spot5 form a top, right, bottom, left loop that every note path passes through;
        // spot1 is where NotesOff parks the notes.
        spot1 = new Vector3(-900f, 0, 0);
        spot2 = new Vector3(0, 200f, 0);
        spot3 = new Vector3(450f, 0, 0);
        spot4 = new Vector3(0, -250f, 0);
        spot5 = new Vector3(-450f, 0, 0);
        smallSize = new Vector3(0.8f, 0.8f, 1);
        largeSize = new Vector3(1.5f, 1.5f, 1);
        tinySize = new Vector3(0.5f, 0.5f, 1);
        rot = new Vector3(0, 0, 20);
    }

    public void ResultFrameOpen()
    {
        // Hides every digit first so digits from an earlier result do not stay visible.
        for (int i = 0; i < 10; i++)
        {
            e1Place[i].SetActive(false);
            e10Place[i].SetActive(false);
            e100Place[i].SetActive(false);
            e1000Place[i].SetActive(false);
            e10000Place[i].SetActive(false);
            e100000Place[i].SetActive(false);
        }
        foreach (GameObject p in e1000000Place)
        {
            p.SetActive(false);
        }

        int num = _CardListDirector.ObtainPoint;
        if(resultID == 1)
        {
            // The bonus is truncated to an integer: 1235 points become 1852.
            num = (int)(num * 1.50);
        }
        resultFrame.SetActive(true);
        // Ones and tens are always shown, so 7 points display as 07, while higher places appear
        // only once num reaches them; 1234 lights e1Place[4], e10Place[3], e100Place[2] and
        // e1000Place[1].
        e1Place[num % 10].SetActive(true);
        e10Place[(num / 10) % 10].SetActive(true);
        if (num > 99) e100Place[(num / 100) % 10].SetActive(true);
        if (num > 999) e1000Place[(num / 1000) % 10].SetActive(true);
        if (num > 9999) e10000Place[(num / 10000) % 10].SetActive(true);
        if (num > 99999) e100000Place[(num / 100000) % 10].SetActive(true);
        // There is no entry for a zero millions digit, hence the minus one: 2,500,000 lights
        // e1000000Place[1].
        if (num > 999999) e1000000Place[(num / 1000000) % 10 - 1].SetActive(true);

        // The total is consumed here, so a second call would show 00.
        _CardListDirector.ObtainPoint = 0;
        _CardListDirector.LessonExpPointCalc(new List<int>());
    }

    public void BeginAnimation()
    {
        seq = DOTween.Sequence();
        // InsertCallback uses absolute times, while AppendCallback adds at the sequence's current
        // end, so appended calls depend on what was inserted before them.
        seq.InsertCallback(1f, () => StarParticle1.SetActive(true));
        seq.AppendCallback(() => StarParticle3.SetActive(true));
        seq.InsertCallback(1.1f, () => SphereParticle1.SetActive(true));
        seq.InsertCallback(1.4f, () => StarParticle2.SetActive(true));
        seq.AppendCallback(() => StarParticle4.SetActive(true));
        seq.InsertCallback(1.5f, () => SphereParticle2.SetActive(true));
        seq.InsertCallback(1.6f, () => SphereParticle3.SetActive(true));

        // Notes launch 0.03s apart and NoteMove shortens each path by the same 0.03s per index, so
        // all paths end together at 2.4s (note 0: 1.2+1.2, note 19: 1.77+0.63).
        seq.InsertCallback(1.2f, () => NoteMove(0));
        seq.InsertCallback(1.23f, () => NoteMove(1));
        seq.InsertCallback(1.26f, () => NoteMove(2));
        seq.InsertCallback(1.29f, () => NoteMove(3));
        seq.InsertCallback(1.32f, () => NoteMove(4));
        seq.InsertCallback(1.35f, () => NoteMove(5));
        seq.InsertCallback(1.38f, () => NoteMove(6));
        seq.InsertCallback(1.41f, () => NoteMove(7));
        seq.InsertCallback(1.44f, () => NoteMove(8));
        seq.InsertCallback(1.47f, () => NoteMove(9));
        seq.InsertCallback(1.50f, () => NoteMove(10));
        seq.InsertCallback(1.53f, () => NoteMove(11));
        seq.InsertCallback(1.56f, () => NoteMove(12));
        seq.InsertCallback(1.59f, () => NoteMove(13));
        seq.InsertCallback(1.62f, () => NoteMove(14));
        seq.InsertCallback(1.65f, () => NoteMove(15));
        seq.InsertCallback(1.68f, () => NoteMove(16));
        seq.InsertCallback(1.71f, () => NoteMove(17));
        seq.InsertCallback(1.74f, () => NoteMove(18));
        seq.InsertCallback(1.77f, () => NoteMove(19));

        // Shrink lasts 0.1s and ends as spread starts at 2.9s, which is also when every note's
        // shake ends.
        seq.InsertCallback(2.8f, () => ShrinkNotes());
        seq.InsertCallback(2.9f, () => SpreadNotes());
        seq.InsertCallback(3.3f, () => GatherNotes());
        seq.InsertCallback(3.5f, () => SpreadLight());

        // Teardown switches off the particles, then resets notes and light, and shows the result
        // animation last.
        seq.InsertCallback(4.1f, () => StarParticle1.SetActive(false));
        seq.AppendCallback(() => StarParticle2.SetActive(false));
        seq.AppendCallback(() => StarParticle3.SetActive(false));
        seq.AppendCallback(() => StarParticle4.SetActive(false));
        seq.AppendCallback(() => SphereParticle1.SetActive(false));
        seq.AppendCallback(() => SphereParticle2.SetActive(false));
        seq.AppendCallback(() => SphereParticle3.SetActive(false));
        seq.AppendCallback(() => NotesOff());
        seq.AppendCallback(() => ResultAnimation.SetActive(true));
    }

    private void NoteMove(int num)
    {
        Note[num].SetActive(true);
        // Gives the note a random square size between 70 and 100 on each launch.
        Note[num].GetComponent<RectTransform>().sizeDelta = Vector2.one * Random.Range(70f, 100f);

        noteSeq[num] = DOTween.Sequence();
        Vector3[] points;

        // The index picks a group of five, and lower groups get longer paths (8, 7, 6 or 5
        // points), so they go further around the loop before landing.
        float num_f = (float)num;
        if(num_f < 5)
        {
            // The final point lies on an ellipse 450 wide each side; groups 0-4 and 5-9 land on
            // the lower half (250 deep), the rest on the upper half (180 high). For num 2: x =
            // -450 + 60*2 = -330, y = -250*sqrt(1-(330/450)^2) ≈ -170.
            points = new Vector3[8]
            {
                spot2,
                spot3,
                spot4,
                spot5,
                spot2,
                spot3,
                spot4,
                new Vector3(-450f + (40f + num_f * 10f) * num_f, -250f * Mathf.Sqrt(1 - Mathf.Pow((-450f + (40f + num_f * 10f) * num_f) / 450f, 2)), 0),
            };
        }

        else if(num_f < 10)
        {
            points = new Vector3[7]
            {
                spot2,
                spot3,
                spot4,
                spot5,
                spot2,
                spot3,
                new Vector3((140f - (num_f - 5) * 10f) * (num_f - 5), -250f * Mathf.Sqrt(1 - Mathf.Pow(((140f - (num_f - 5) * 10f) * (num_f - 5))/ 450f, 2)), 0)
            };
        }

        else if(num_f < 15)
        {
            points = new Vector3[6]
            {
                spot2,
                spot3,
                spot4,
                spot5,
                spot2,
                new Vector3(450f - (65f + (num_f - 10) * 5) * (num_f - 10), 180f * Mathf.Sqrt(1 - Mathf.Pow((450f - (65f + (num_f - 10) * 5) * (num_f - 10)) / 450f, 2)), 0)
            };
        }

        else
        {
            points = new Vector3[5]
            {
                spot2,
                spot3,
                spot4,
                spot5,
                new Vector3((-115f + (num_f - 15) * 5) * (num_f - 15), 180f * Mathf.Sqrt(1 - Mathf.Pow(((-115f + (num_f - 15) * 5) * (num_f - 15))/450f, 2)), 0)
            };
        }

        // The linear Catmull-Rom path lasts 1.2 - 0.03*num seconds, which lines up every note's
        // arrival.
        noteSeq[num].Append
                (
                    Note[num].transform.DOLocalPath(points, (1.2f - 0.03f * num_f), PathType.CatmullRom, PathMode.Full3D)
                    .SetEase(Ease.Linear)
                );
        // The shake runs 0.5s longer than the path and fades out, so it ends at 2.9s for every
        // note.
        noteSeq[num].Join
            (
                Note[num].transform.DOShakeRotation((1.7f - 0.03f * num_f), new Vector3(0, 0, 60), 10, 90, true)
            );
        // Zero-duration tweens with a 0.3s delay set the Canvas sortingOrder once the note is
        // moving; notes below index 11 get one more such tween to 2.
        noteSeq[num].Join(
            DOTween.To(
                    () => Note[num].GetComponent<Canvas>().sortingOrder,
                    (n) => Note[num].GetComponent<Canvas>().sortingOrder = n, 2, 0)
                    .SetDelay(0.3f)
                    );
        noteSeq[num].Join(
            DOTween.To(
                    () => Note[num].GetComponent<Canvas>().sortingOrder,
                    (n) => Note[num].GetComponent<Canvas>().sortingOrder = n, 1, 0)
                    .SetDelay(0.3f));
        if (num_f < 11)
        {
            noteSeq[num].Join(
            DOTween.To(
                    () => Note[num].GetComponent<Canvas>().sortingOrder,
                    (n) => Note[num].GetComponent<Canvas>().sortingOrder = n, 2, 0)
                    .SetDelay(0.3f));
        }
    }

    /// <summary>
    /// Join on a fresh sequence runs every tween in parallel; positions are read now, so each note
    /// moves to 80% of wherever its path left it.
    /// </summary>
    private void ShrinkNotes()
    {
        seq2 = DOTween.Sequence();
        foreach (GameObject obj in Note)
        {
            seq2.Join(
                obj.transform.DOScale(smallSize, 0.1f));
            seq2.Join(
                obj.transform.DOLocalMove(obj.transform.localPosition * 0.8f, 0.1f));
        }
    }

    /// <summary>
    /// Doubles the position reached after ShrinkNotes, pushing notes outward while scaling to 1.5
    /// and tilting 20 degrees.
    /// </summary>
    private void SpreadNotes()
    {
        seq2 = DOTween.Sequence();
        foreach (GameObject obj in Note)
        {
            seq2.Join(
                obj.transform.DOScale(largeSize, 0.2f));
            seq2.Join(
                obj.transform.DOLocalMove(obj.transform.localPosition * 2, 0.2f));
            seq2.Join(
                obj.transform.DORotate(rot, 0.4f));
        }
    }

    /// <summary>
    /// All notes collapse to the local origin at half scale, with rotation cleared.
    /// </summary>
    private void GatherNotes()
    {
        seq2 = DOTween.Sequence();
        foreach(GameObject obj in Note)
        {
            seq2.Join(
                obj.transform.DOScale(tinySize, 0.2f));
            seq2.Join(
                obj.transform.DOLocalMove(Vector3.zero, 0.2f));
            seq2.Join(
                obj.transform.DORotate(Vector3.zero, 0.2f));
        }
    }

    private void SpreadLight()
    {
        // Enables the light and grows its range to 50 over 0.5s.
        seq2 = DOTween.Sequence();
        seq2.AppendCallback(() => this_light.enabled = true);
        seq2.Join(
            DOTween.To(
                () => this_light.range,
                (n) => this_light.range = n,
                50, 0.5f
                )
            );
    }

    /// <summary>
    /// Restores each note to the state the next run expects (scale 1, spot1, sortingOrder 1,
    /// hidden), and the light goes back to range 2 and off.
    /// </summary>
    private void NotesOff()
    {
        foreach (GameObject obj in Note)
        {
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = spot1;
            obj.GetComponent<Canvas>().sortingOrder = 1;
            obj.SetActive(false);
            this_light.range = 2;
            this_light.enabled = false;
        }
    }
}
