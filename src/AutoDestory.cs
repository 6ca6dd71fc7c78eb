/*
 * Checks its required particle system every delaytime seconds after enable, and deactivates the
 * object once no particles remain alive in it or its children.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class AutoDestory : MonoBehaviour {
    public float delaytime = 0.5f;
    private void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive()
    {
        while (true)
        {
            yield return new WaitForSeconds(delaytime);
            if(GetComponent<ParticleSystem>().IsAlive(true) == false)
            {
                gameObject.SetActive(false);
            }
            
        }
    }
}
