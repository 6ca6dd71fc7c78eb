using UnityEngine;

namespace S3Audition
{
    /// <summary>
    /// The winner's light of an audition round: on our side (left) or on the rival's (right).
    /// </summary>
    public class WinEffect : MonoBehaviour
    {
        [SerializeField] private GameObject leftWin;    // 味方側のライト
        [SerializeField] private GameObject rightWin;   // 敵側のライト

        public void PlayLeftWin()
        {
            rightWin.SetActive(false);
            leftWin.SetActive(true);
        }

        public void PlayRightWin()
        {
            leftWin.SetActive(false);
            rightWin.SetActive(true);
        }
    }
}
