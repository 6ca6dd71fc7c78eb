/*
 * One party member on the after-party screen. It holds the character ID, a quote for each arrival
 * outcome, plus fly and call quotes. It plays expressions by switching child objects on and off,
 * so the child order is fixed: 0 main image, 1 blink frame, 2 angry, 3 cry, 4 smile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class afterPartyMember : MonoBehaviour
{
  private int m_charID;
  private int m_arrivedID;
  private string m_successQuote = string.Empty;
  private string m_lateQuote = string.Empty;
  private string m_reallyLateQuote = string.Empty;
  private string m_flyQuote = string.Empty;
  private string m_getCalledQuote = string.Empty;

  public void SetSuccessQuote(string _quote)
  {
    m_successQuote = _quote;
  }
  public void SetLateQuote(string _quote)
  {
    m_lateQuote = _quote;
  }
  public void SetReallyLateQuote(string _quote)
  {
    m_reallyLateQuote = _quote;
  }
  public void SetFlyQuote(string _quote)
  {
    m_flyQuote = _quote;
  }
  public string GetFlyQuote()
  {
    return m_flyQuote;
  }
  public void SetCallQuote(string _quote)
  {
    m_getCalledQuote = _quote;
  }
  /// <summary>
  /// Maps arrive, late and reallyLate to their quotes; any other result gives an empty string.
  /// </summary>
  public string GetArriveQuote(afterPartyController.jumpResult _result)
  {
    switch (_result)
    {
      case afterPartyController.jumpResult.arrive:
        return m_successQuote;
      case afterPartyController.jumpResult.late:
        return m_lateQuote;
      case afterPartyController.jumpResult.reallyLate:
        return m_reallyLateQuote;
    }
    return string.Empty;
  }
  public void SetCharID(int _id)
  {
    m_charID = _id;
  }
  public int GetCharID()
  {
    return m_charID;
  }


  public IEnumerator PlayBlinkingAnimation(bool _canBlink)
  {
    Transform blink = gameObject.transform.GetChild(1);
    Transform mainImg = gameObject.transform.GetChild(0);

    // false only restores the open-eyed image and ends the coroutine.
    if (!_canBlink)
    {
      blink.gameObject.SetActive(false);
      mainImg.gameObject.SetActive(true);
      yield break;
    }

    // Chosen once per call, so every blink in this run lasts the same time, between 0.1 and 0.3
    // seconds.
    float sec = UnityEngine.Random.Range(0.1f, 0.3f);
    // _canBlink never changes inside the loop, so it repeats until the coroutine is stopped or the
    // object is gone: a short blink, then 3 seconds with eyes open.
    while (_canBlink)
    {
      mainImg.gameObject.SetActive(false);
      blink.gameObject.SetActive(true);
      yield return new WaitForSeconds(sec);
      mainImg.gameObject.SetActive(true);
      blink.gameObject.SetActive(false);
      yield return new WaitForSeconds(3.0f);
      yield return null;
    }
  }

  public IEnumerator playCryAnimation()
  {
    // Each expression child is shown for 1.5 seconds and then hidden; the main image is left as it
    // is.
    gameObject.transform.GetChild(3).gameObject.SetActive(true);
    yield return new WaitForSeconds(1.5f);
    gameObject.transform.GetChild(3).gameObject.SetActive(false);
  }
  public IEnumerator playSmileAnimation()
  {
    gameObject.transform.GetChild(4).gameObject.SetActive(true);
    yield return new WaitForSeconds(1.5f);
    gameObject.transform.GetChild(4).gameObject.SetActive(false);
  }
  public IEnumerator playAngryAnimation()
  {
    gameObject.transform.GetChild(2).gameObject.SetActive(true);
    yield return new WaitForSeconds(1.5f);
    gameObject.transform.GetChild(2).gameObject.SetActive(false);
  }

}
