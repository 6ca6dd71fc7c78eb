/*
 * Drives a mission popup. SetParent picks the grid that holds the entries, SetTitle and
 * SetStoryUnlock set its content, and SetAnimation scales it in or out. SetButtonFunction makes
 * every button close the popup. Closing clears the update and event flags on ImproResultWindow and
 * PuReController before deactivating the popup.
 */
using fentaNor;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class popupMission : MonoBehaviour
{
    [SerializeField] RectTransform m_horizontalGrid;
    [SerializeField] RectTransform m_verticalGrid;
    [SerializeField] Button[] m_activeButtons;
    [SerializeField] Text m_title;
    [SerializeField] GameObject m_storyUnlock;
    [SerializeField] GameObject m_message;
    [SerializeField] GameObject m_TreasureBox;
    [SerializeField] GameObject m_Attension;
    bool isEventItem = false;
    public RectTransform SetParent( int counter )
    {
        // Up to four entries use the horizontal grid and more use the vertical one, e.g. 3 returns
        // the horizontal grid and 5 the vertical. The grid not chosen is not deactivated.
        if(counter <= 4)
        {
            m_horizontalGrid.gameObject.SetActive(true);
            return m_horizontalGrid;
        }

        m_verticalGrid.gameObject.SetActive(true);
        return m_verticalGrid;
    }

    public void SetTitle(ref string _title)
    {
        m_title.text = _title;
    }
    public void SetAnimation(bool isInit = true)
    {
        if(isInit) {
            var se_name = "menu_open_se";
            // The sound is skipped when no ImproSceneManager instance exists, but the scale
            // animation still runs.
            if(SingletonMonoBehaviour<ImproSceneManager>.Instance != null)
            {
                SingletonMonoBehaviour<ImproSceneManager>.Instance.PlaySE(ref se_name);
            }
            gameObject.GetComponent<RectTransform>().DOScale(Vector3.one, 0.3f);
        }else{
            var se_name = "tap_small_se";
            if(SingletonMonoBehaviour<ImproSceneManager>.Instance != null)
            {
                SingletonMonoBehaviour<ImproSceneManager>.Instance.PlaySE(ref se_name);
            }
            gameObject.GetComponent<RectTransform>().DOScale(Vector3.zero, 0.3f).OnComplete(()=>
            {
                // The result window flags are cleared only when an ImproSceneManager instance
                // exists; the controller flags are checked separately.
                if(SingletonMonoBehaviour<ImproSceneManager>.Instance != null)
                {
                    var manager = SingletonMonoBehaviour<ImproResultWindow>.Instance;
                    // Each flag is set to false only if it was true, so the end state is the same
                    // as clearing all five.
                    if(manager.isUpdateNeshin)
                        manager.isUpdateNeshin = false;
                    if(manager.isUpdateScore)
                        manager.isUpdateScore = false;
                    if(manager.isUpdateMission)
                        manager.isUpdateMission = false;
                    if(manager.isEventItem)
                        manager.isEventItem = false;
                    if(manager.isEventStory)
                        manager.isEventStory = false;
                }
                if(SingletonMonoBehaviour<PuReController>.Instance != null)
                {
                    var pureController = SingletonMonoBehaviour<PuReController>.Instance;
                    if(pureController.isEventItem)
                        pureController.isEventItem = false;
                    if(pureController.isEventStory)
                        pureController.isEventStory = false;
                }
                // Deactivation waits for the 0.3 s shrink to finish.
                gameObject.SetActive(false);
                return;
            });
        }
    }

    public void SetButtonFunction()
    {
        // Each call adds another listener to every button, so after two calls one tap runs the
        // close animation twice.
        for(int i = 0; i < m_activeButtons.Length; i++)
        {
            m_activeButtons[i].onClick.AddListener( ()=> 
            {
                SetAnimation(false);
                return;
            });
        }
    }

    public void SetStoryUnlock()
    {
        // Swaps the treasure box and the message for the attention mark and the story unlock view.
        m_TreasureBox.SetActive(false);
        m_Attension.SetActive(true);
        m_storyUnlock.SetActive(true);
        m_message.SetActive(false);
    }
}
