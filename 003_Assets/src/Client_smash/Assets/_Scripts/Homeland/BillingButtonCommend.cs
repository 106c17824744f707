using UnityEngine;

// 상점 현금 상품 버튼: 어느 상품인지 (UI_SHOP.PurchaseItem / ConsumeItem 이 읽는다)
public class BillingButtonCommend : MonoBehaviour {

	public UI_SHOP.BILLINGITEM_TYPE _ItemType = UI_SHOP.BILLINGITEM_TYPE.NONE;
}
