/*
 * Handles one selectable member cell in an after-party picker, keeping a local chosen flag in step
 * with the controller's member list. SetChosen flips the flag, then chosenEffect adds or removes
 * this cell's id on the controller and shows or hides the cell's second child as a marker.
 */
using UnityEngine;

public class afterPartyCellMember : MonoBehaviour
{
    [SerializeField] private afterPartyController m_afterpartycontroller;
    private bool m_isChosen;
    private int m_charID;

    public void SetChosen()
    {
        bool isSufficientMembers = m_afterpartycontroller.IsSufficientMembers();

        // A chosen cell can always be unchosen, but an unchosen cell becomes chosen only while the
        // controller reports too few members. If the group is already full, the flag stays false
        // and chosenEffect still calls DeleteMember.
        if (m_isChosen)
        {
            m_isChosen = false;
        }
        else if (!m_isChosen && !isSufficientMembers)
        {
            m_isChosen = true;
        }

        chosenEffect(m_isChosen);
    }

    public void SetCharId(int _id)
    {
        m_charID = _id;
    }

    public int GetCharId()
    {
        // Any id of zero or below returns 30 instead.
        if(m_charID > 0)
        {
            return m_charID;
        }
        else{
            return 30;
        }

    }

    public bool GetChosenFlag()
    {
        return m_isChosen;
    }   

    private void chosenEffect(bool _flag)
    {
        if (m_isChosen)
        {
            bool isSufficientMembers = m_afterpartycontroller.IsSufficientMembers();

            if (isSufficientMembers)
            {
                return;
            }

            m_afterpartycontroller.SetMembers(m_charID);
            gameObject.transform.GetChild(1).gameObject.SetActive(true);
            // After a member is added, the controller re-checks its send button; the removal
            // branch below makes no such call.
            m_afterpartycontroller.CheckSendButton();
        }
        else
        {
            m_afterpartycontroller.DeleteMember(m_charID);
            gameObject.transform.GetChild(1).gameObject.SetActive(false);
        }
    }
}
