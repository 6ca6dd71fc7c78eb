/*
 * Host character on the after-party screen. Callers store one speech string per talk scene, and
 * getSpeech returns the one for a talkTypeScene. SetSpeechBubble shows text with the bubble
 * animation, and SetPhoneScene and SetMainScene move the host between the cellphone view and the
 * main view.
 */
using UnityEngine;
using UnityEngine.UI;

public class afterPartyHost : MonoBehaviour
{
  /// <summary>
  /// init has no speech of its own; every other value maps to one stored string.
  /// </summary>
  public enum talkTypeScene
  {
    init,
    phoneEntrance,
    phoneCall,
    entrance,
    alone,
    notAlone
  }
  [Header("cellphone")]
  [SerializeField] private Transform m_cellphoneParent;
  [SerializeField] private isoMainAnim m_hostAnimation;
  [Header("main")]
  [SerializeField] private Transform m_mainParent;
  [Header("speech")]
  [SerializeField] private isoMainAnim m_speechAnim;
  [SerializeField] private Text m_speechText;

  private int m_charId;
  private talkTypeScene m_talkScene = talkTypeScene.init;
  private string m_phoneWaitSpeech = string.Empty;
  private string m_phoneCallSpeech = string.Empty;
  private string m_infrontOfShopSpeech = string.Empty;
  private string m_aloneResultSpeech = string.Empty;
  private string m_normalResultSpeech = string.Empty;

  public void SetCharID(int _id)
  {
    m_charId = _id;
  }
  public int GetCharID()
  {
    return m_charId;
  }
  public void SetPhoneWaitSpeech(string _speech)
  {
    m_phoneWaitSpeech = _speech;
  }
  public void SetPhoneCallSpeech(string _speech)
  {
    m_phoneCallSpeech = _speech;
  }
  public void SetInfrontOfShopSpeech(string _speech)
  {
    m_infrontOfShopSpeech = _speech;
  }
  public void SetAloneResultSpeech(string _speech)
  {
    m_aloneResultSpeech = _speech;
  }
  public void SetNormalResultSpeech(string _speech)
  {
    m_normalResultSpeech = _speech;
  }

  public string getSpeech(talkTypeScene _type)
  {
    Debug.Log("_typoe " + _type);
    switch (_type)
    {
      case talkTypeScene.phoneEntrance:
        return m_phoneWaitSpeech;
      case talkTypeScene.phoneCall:
        return m_phoneCallSpeech;
      case talkTypeScene.entrance:
        return m_infrontOfShopSpeech;
      case talkTypeScene.alone:
        return m_aloneResultSpeech;
      case talkTypeScene.notAlone:
        return m_normalResultSpeech;
    }
    // Returned for init or any value without a case.
    return "あああああああああ";
  }

  /// <summary>
  /// The string is only read, never changed.
  /// </summary>
  public void SetSpeechBubble(ref string _speech)
  {
    StartCoroutine(m_speechAnim.PlayAnimation("clip_host_speech"));
    m_speechText.text = _speech;
  }
  public void CloseSpeech()
  {
    m_speechAnim.ResetAnim();
  }
  public void SetPhoneScene()
  {
    gameObject.transform.SetParent(m_cellphoneParent);
    // Sibling index 1 under the cellphone parent puts the host after the first child in draw order
    // and before later ones.
    gameObject.transform.SetSiblingIndex(1);
    float posX = -365;
    float posY = -430;
    // Fixed local position in the parent's space; SetMainScene uses (-135, -210) instead and
    // starts no animation.
    gameObject.GetComponent<RectTransform>().localPosition = new Vector2(posX, posY);
    StartCoroutine(m_hostAnimation.PlayAnimation("seq_hostChara"));
  }
  public void SetMainScene()
  {
    gameObject.transform.SetParent(m_mainParent);
    // Index 2 sets the host's draw order under the main parent.
    gameObject.transform.SetSiblingIndex(2);
    float posX = -135;
    float posY = -210;
    gameObject.GetComponent<RectTransform>().localPosition = new Vector2(posX, posY);
  }
}
