/*
 * Marks its GameObject in Awake so it survives scene loads; Start and Update do nothing.
 */
using UnityEngine;

namespace Support
{
    public class DontDestroyOnLoad : MonoBehaviour
    {
        private void Awake()
        {
            DontDestroyOnLoad(this.gameObject);
        }


        private void Start()
        {

        }


        private void Update()
        {
        }
    }
}
