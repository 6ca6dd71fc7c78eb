/*
 * Runs a confirm, delete and done dialog that clears the resource cache from the title screen.
 * Initialize shows the check panel and fades the window in. Cancelling through CloseWin hands
 * control back to the title scene. Accepting chains fades from the check panel to a deleting
 * panel, wipes the cache once that panel is shown, then fades in an end panel. One flag blocks
 * repeated taps while this runs.
 */
using UnityEngine;
using V2Load;
using DG.Tweening;
using AudioSystem;
using fentaNor;

namespace Title
{
    public class CacheClearWindowController : MonoBehaviour
    {

        [SerializeField]
        private CanvasGroup main_win, check_win, deleting_win, end_win;

        [SerializeField]
        private TitleSceneManager title;

        /// <summary>
        /// This busy flag is shared by CloseWin and AcceptClearCache. The first of them to run sets
        /// it, and it is cleared only when the end panel finishes fading in.
        /// </summary>
        private bool main_flag;


        public void Initialize()
        {
			SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject (
				"menu_open_se", (obj) => SingletonMonoBehaviour<AudioManager>.Instance.PlaySe(obj as AudioClip));
            main_win.gameObject.SetActive(true);
            check_win.gameObject.SetActive(true);

            deleting_win.gameObject.SetActive(false);
            end_win.gameObject.SetActive(false);
            main_win.alpha = 0;
            check_win.alpha = 1;

            deleting_win.alpha = 0;
            end_win.alpha = 0;

            main_flag = false;
            OpenCheckWin();
        }

        /// <summary>
        /// Acts as a one-shot latch: it returns true if the flag is already set, otherwise it sets
        /// the flag and returns false, so the caller proceeds only once.
        /// </summary>
        bool CheckFlag(ref bool flag)
        {
            if (flag) return true;
            flag = true;
            return false;
        }

        void OpenCheckWin()
        {
            // The first child pops in from 0.7 to full scale over 0.2 s while the window fades in.
            var win_tt = transform.GetChild(0);

            if (win_tt)
            {
                win_tt.localScale = new Vector3(0.7f, 0.7f, 1);
                win_tt.DOScale(1, 0.2f);
            }

            main_win.DOFade(1, 0.2f);
        }

        public void CloseWin()
        {
            if (CheckFlag(ref main_flag)) return;
			SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject (
				"cancel_se", (obj) => SingletonMonoBehaviour<AudioManager>.Instance.PlaySe(obj as AudioClip));
            main_win.DOFade(0, 0.35f).OnComplete(() =>
            {
                title.CancelNewUser();
                main_win.gameObject.SetActive(false);
            });
        }

        public void AcceptClearCache()
        {
            if (CheckFlag(ref main_flag)) return;
			SingletonMonoBehaviour<V2ResourceManager>.Instance.GetObject (
				"tap_small_se", (obj) => SingletonMonoBehaviour<AudioManager>.Instance.PlaySe(obj as AudioClip));
            check_win.DOFade(0, 0.5f).OnComplete(() => check_win.gameObject.SetActive(false));
            OpenDeletingWin();
        }

        void OpenDeletingWin()
        {
            deleting_win.gameObject.SetActive(true);
            deleting_win.alpha = 0;

            // Deletion waits for the 0.4 s delay plus the 0.55 s fade, so it starts about 0.95 s
            // after the tap, once the deleting panel is fully visible.
            deleting_win.DOFade(1, 0.55f).SetDelay(0.4f).OnComplete(ClearCache);
        }

        void ClearCache()
        {
			SingletonMonoBehaviour<V2ResourceManager>.Instance.DeleteAllCache();
            deleting_win.DOFade(0, 0.35f).OnComplete(() => deleting_win.gameObject.SetActive(false));

            OpenEndWind();
        }

        void OpenEndWind()
        {
            end_win.gameObject.SetActive(true);
            end_win.alpha = 0;

            // Clearing the flag here lets CloseWin run again, so the finished dialog can be
            // closed.
            end_win.DOFade(1, 0.4f).SetDelay(0.3f).OnComplete(() => main_flag = false);
        }
    }
}
