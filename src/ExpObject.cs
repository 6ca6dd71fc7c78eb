using UnityEngine;

/// <summary>
/// One of the six recycled row objects of ScrollController; it knows its pool slot.
/// </summary>
public class ExpObject : MonoBehaviour {

    public int id;

    public void SetInfo(int i){
        id = i;
    }
}
