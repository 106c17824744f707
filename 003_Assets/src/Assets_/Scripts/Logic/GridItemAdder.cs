using UnityEngine;

public class GridItemAdder : MonoBehaviour {
    
    public GameObject   itemPrefab; //items going to add by this class  

    /// <summary>
    /// Creates itemPrefab as a child of this object through NGUITools and returns it.
    /// </summary>
    public GameObject addItem()
    {
        return NGUITools.AddChild(gameObject, itemPrefab);
    }
}
