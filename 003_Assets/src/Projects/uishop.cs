/*
 * Shows one shop page at a time. PageUpdate turns on the UIShopPages entry whose object name
 * matches the requested page and turns off every other entry. When no name matches, all pages are
 * hidden. The On... handlers each open one page, and Start opens _currentPage.
 */
using UnityEngine;

public class UIShop : MonoBehaviour {
	
	public UILabel txt_gold;
	public UILabel txt_bucks;
	public UILabel txt_blueHeart;
	public UILabel txt_redHeart;
	public UILabel txt_randomBox;
	
	
	/// <summary>
	/// Nothing in this class assigns it, so it keeps the enum default E_PAGE_GOLD, and Start
	/// therefore opens the gold page.
	/// </summary>
	private E_PAGE_LIST _currentPage;
	public E_PAGE_LIST currentPage {
		get {return _currentPage; }	
	}
	
	public enum E_PAGE_LIST {
	
		E_PAGE_GOLD,
		E_PAGE_BUCKS,
		E_PAGE_BEAN,
		E_PAGE_HEART,
		E_PAGE_RANDOMBOX,
			
	};
	
	public System.Collections.Generic.List<GameObject>  UIShopPages;
	
	void OnEnable() {
	}
	
	// Use this for initialization
	void Start () {	
		PageUpdate(_currentPage);
	}
	
	/// <summary>
	/// The parameter hides the field of the same name, and the field is not updated.
	/// </summary>
	private void PageUpdate(UIShop.E_PAGE_LIST _currentPage) {
		switch(_currentPage) {
			case UIShop.E_PAGE_LIST.E_PAGE_GOLD:
				// Matching is by exact GameObject name, e.g. "zGOLD" for the gold page; objects
				// not in UIShopPages are left alone.
				foreach(GameObject go in UIShopPages) {
					switch(go.name) {
						case "zGOLD":
							go.SetActive(true);
							break;
						default:
							go.SetActive(false);
							break;
					}
				}
				break;
			case UIShop.E_PAGE_LIST.E_PAGE_BUCKS:
				foreach(GameObject go in UIShopPages) {
					switch(go.name) {
						case "zBUCKS":
							go.SetActive(true);
							break;
						default:
							go.SetActive(false);
							break;
					}
				}
				break;
			case UIShop.E_PAGE_LIST.E_PAGE_BEAN:
				foreach(GameObject go in UIShopPages) {
					switch(go.name) {
						case "zBEAN":
							go.SetActive(true);
							break;
						default:
							go.SetActive(false);
							break;
					}
				}
				break;
			case UIShop.E_PAGE_LIST.E_PAGE_HEART:
				foreach(GameObject go in UIShopPages) {
					switch(go.name) {
						case "zHEART":
							go.SetActive(true);
							break;
						default:
							go.SetActive(false);
							break;
					}
				}
				break;
			case UIShop.E_PAGE_LIST.E_PAGE_RANDOMBOX:
				foreach(GameObject go in UIShopPages) {
					switch(go.name) {
						case "zRANDOMBOX":
							go.SetActive(true);
							break;
						default:
							go.SetActive(false);
							break;
					}
				}
				break;
		}
	}
	
	private void OnPageGold() {
		PageUpdate(E_PAGE_LIST.E_PAGE_GOLD);	
	}
	
	private void OnPageBucks() {
		PageUpdate(E_PAGE_LIST.E_PAGE_BUCKS);	
	}
	
	private void OnPageBean() {
		PageUpdate(E_PAGE_LIST.E_PAGE_BEAN);	
	}
	
	private void OnPageHeart() {
		PageUpdate(E_PAGE_LIST.E_PAGE_HEART);	
	}
	
	private void OnPageRandomBox() {
		PageUpdate(E_PAGE_LIST.E_PAGE_RANDOMBOX);	
	}
	
	/// <summary>
	/// Fills each tab label from a fixed GameTextTable ID; all five IDs must exist in the table.
	/// </summary>
	private void TextSet() {
		txt_gold.text = CSVLoader<GameTextTable>.instance.GetData()[60118].desc;
		txt_bucks.text = CSVLoader<GameTextTable>.instance.GetData()[60119].desc;
		txt_blueHeart.text = CSVLoader<GameTextTable>.instance.GetData()[60120].desc;
		txt_redHeart.text = CSVLoader<GameTextTable>.instance.GetData()[60121].desc;
		txt_randomBox.text = CSVLoader<GameTextTable>.instance.GetData()[60122].desc;
	}
}
