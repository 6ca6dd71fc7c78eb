/*
 * Gives a MonoBehaviour subclass a static Instance that is found in the scene with
 * FindObjectOfType on first access and cached until that object is destroyed. Awake never stores
 * itself, so a later copy destroys its own GameObject only when Instance has already been read.
 */
namespace fentaNor
{
    using UnityEngine;

    public class SingletonMonoBehaviour<T> : MonoBehaviour
        where T : MonoBehaviour
    {

        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {

                    instance = (T)FindObjectOfType(typeof(T));

                    if (instance == null)
                    {
                        // Null is returned after logging, and the scene lookup repeats on the next
                        // access.
                        Debug.LogError(typeof(T) + "is nothing");
                    }
                }

                return instance;
            }
        }

        private void Awake()
        {
            if (instance != null && instance != this)
            {
                if (gameObject)
                {
                    Destroy(this.gameObject);
                }
                return;
            }
        }

        public void OnDestroy()
        {
            // Clearing only when this object is the cached one lets the next Instance read find a
            // replacement.
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}
