/*
 * Fills the notice detail panel. DataSet shows the title, date and new badge, then splits the
 * content into segments and feeds each segment to a pooled NotificationDetailElement row. The pool
 * starts with BaseElement, registered in Awake, and grows by cloning; surplus rows are hidden.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class NotificationDetailCtrl : MonoBehaviour
{
    [SerializeField] NotificationDetailElement BaseElement;
    [SerializeField] Scrollbar bar;
    [SerializeField] Text DetailTitle;
    [SerializeField] Text DetailDate;
    [SerializeField] Image DetailNew;
    List<NotificationDetailElement> elements = new List<NotificationDetailElement>();

    private void Awake()
    {
        elements.Add(BaseElement);
    }

    public void DataSet(NoticeElement info)
    {
        DetailTitle.text = info.NoticeTitle;
        DetailDate.text = ToParseDate.ParseDate(
            info.NoticeOpenedTime)
            .ToString("yyyy/MM/dd");
        DetailNew.gameObject.SetActive(info.IfNoticeNew);
        detailConvert(info.NoticeContent);
        // A value of 1 puts the scrollbar at the top for each opened notice.
        bar.value = 1f;
    }

    void detailConvert(string detail)
    {
        var table = ReplaceString(detail);

        int i = 0;
        for (i = 0; i < table.Count; i++)
        {
            if (i < elements.Count)
            {
                elements[i].DataSet(table[i]);
                elements[i].gameObject.SetActive(true);
            }
            else
            {
                var clone = Instantiate(BaseElement);
                // Scale and position are reset because SetParent keeps world values by default.
                clone.transform.SetParent(BaseElement.transform.parent);
                clone.transform.localScale = new Vector3(1f, 1f, 1f);
                clone.transform.localPosition = new Vector3(0f, 0f, 0f);
                clone.gameObject.SetActive(true);
                clone.DataSet(table[i]);
                elements.Add(clone);
            }
        }

        for (; i < elements.Count; i++)
        {
            elements[i].gameObject.SetActive(false);
        }
    }

    List<string> ReplaceString(string detail)
    {
        // Source line breaks are dropped, '*' becomes a line break and '#' separates rows. Empty
        // pieces are skipped, so "A*B#$T##C" gives "A\nB", "$T" and "C", and no row receives an
        // empty string.
        var replaceTable = detail.Replace("\n", string.Empty).Replace("*", "\n").Split('#');
        var stringTable = new List<string>();

        for (int i = 0; i < replaceTable.Length; i++)
        {
            if (replaceTable[i] != null &
                replaceTable[i].Length > 0)
                stringTable.Add(replaceTable[i]);
        }

        return stringTable;
    }
}
