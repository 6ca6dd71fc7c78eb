using UnityEngine;

/// <summary>
/// The "Perfect" letters of the audition's perfect window: PlaySequence shows them.
/// </summary>
public class AuditionPerfectEffecter : MonoBehaviour
{
    [SerializeField] private GameObject letters;   // パーフェクトの文字

    public void PlaySequence()
    {
        gameObject.SetActive(true);
        letters.SetActive(true);
    }
}
