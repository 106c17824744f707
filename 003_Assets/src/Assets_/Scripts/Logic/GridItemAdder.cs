using UnityEngine;

public class GridItemAdder : MonoBehaviour {
    
    public GameObject   itemPrefab; //items going to add by this class  

    public GameObject addItem()
    {
        GameObject newItem = NGUITools.AddChild(gameObject, itemPrefab);
 
        return newItem;
    }
}
