/*
 * Wraps the Image on the same GameObject for sprite, alpha and rotation changes, each guarded by a
 * null check on the Image cached in Awake. The visibility methods change only alpha and keep the
 * RGB; with canSetActive, SetInvisible also deactivates the GameObject, while SetVisible and
 * SetTrans only activate it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ImageController : BaseObjectController {

    RectTransform thisRt;
    public Image img;

    /// <summary>
    /// Lazily caches the RectTransform. The setter replaces the cache only when a RectTransform was
    /// already found, so assigning on an object without one has no effect.
    /// </summary>
    public RectTransform rt{
        get{
            if (thisRt == null) {
                thisRt = this.gameObject.GetComponent<RectTransform>();
            }
            return thisRt;
        }
        set{
            if (thisRt == null) {
                thisRt = this.gameObject.GetComponent<RectTransform>();
            }
            if (thisRt) {
                thisRt = value;
            }
        }
    }


	// Use this for initialization
	void Awake () {
        img = this.GetComponent<Image>();
	}


    public void ResetImage(){
        if (img != null) img.sprite = null;
    }

    /// <summary>
    /// A null sprite is ignored; ResetImage is the way to clear the sprite.
    /// </summary>
    public void SetImage(Sprite sp = null){
        if (img != null && sp != null) {
            img.sprite = sp;
        }
    }

    public Sprite GetImage(){
        if (img != null) {
            return img.sprite;
        }
        return null;
    }



    public void SetInvisible(bool canSetActive = false){
        if (img != null) {
            img.color = new Color(img.color.r, img.color.g, img.color.b, 0);

            if (canSetActive) img.gameObject.SetActive(false);
        }
    }

    public void SetVisible(bool canSetActive = false){
        if (img != null) {
            img.color = new Color(img.color.r, img.color.g, img.color.b, 1);

            if (canSetActive) img.gameObject.SetActive(true);
        }
    }



    /// <summary>
    /// Returns 0 when no Image is cached, the same as a fully transparent image.
    /// </summary>
    public float GetTrans(){
        if (img != null) {
            return img.color.a;
        }
        return 0f;
    }
    /// <summary>
    /// Target is written as given, without clamping.
    /// </summary>
    public void SetTrans(float Target, bool canSetActive = false){
        if (img != null) {
            img.color = new Color(img.color.r, img.color.g, img.color.b, Target);

            if (canSetActive) img.gameObject.SetActive(true);
        }
    }




    /// <summary>
    /// Goes through rt, so the RectTransform is fetched on first use if it has not been cached yet.
    /// </summary>
    public void Effect_ResetAngle(){
        rt.localEulerAngles = new Vector3(0,0,0);
    }
}
