/*
 * One shop list entry. Assigning itemInfo fills the name and a price label whose suffix depends on
 * the item type, and hides the image. Start requests the item's image from WebImageMgr once when a
 * URL is given, and CompleteImage shows a received texture. A buy click checks type-specific funds
 * and limits, then queues purchase requests, and a matching purchase-complete message sends the
 * cash purchase.
 */
using UnityEngine;

public class StoreItem : MonoBehaviour
{
	public UILabel _name;
	public UILabel _price;
	public UITexture _itemImage;
	private ShopItem _itemInfo;
	bool _loadImage;

	public ShopItem itemInfo
	{
		get
		{
			return _itemInfo;
		}
		set
		{
			_itemInfo = value;
			// _name is used without a null check, while _price is optional.
			_name.text = _itemInfo.name;
			if(_price)
            {
                // Types outside 1 to 5 leave the price text unchanged.
                switch (_itemInfo.type)
                {
                    case 1:
                        _price.text = "\\" + _itemInfo.price.ToString();
                        break;
                    case 2:
                        _price.text = _itemInfo.price.ToString() + "Gold";
                        break;
                    case 3:
                        _price.text = _itemInfo.price.ToString() + "Bucks";
                        break;
                    case 4:
                        _price.text = _itemInfo.price.ToString() + "Bucks";
                        break;
                    case 5:
                        _price.text = _itemInfo.price.ToString() + "Bucks";
                        break;
                }
			}

			// The image stays hidden until CompleteImage receives a texture.
			_itemImage.gameObject.SetActive(false);
		}

	}
	
	// Use this for initialization
	void Start()
	{
		// The _loadImage guard makes Start request the image at most once per component.
		if (_loadImage == false)
		{
			_loadImage = true;

			// An empty URL hides the image instead of requesting it.
			if (_itemInfo.imageURL != "")
			{
				MonoSingleton<WebImageMgr>.instance.add(gameObject, _itemInfo.imageURL);
			}
			else
			{
				_itemImage.gameObject.SetActive(false);
			}
		}
	}
		
	void OnClickGiftItem() 
	{
		Debug.Log("OnClickGiftItem");
	}

	void OnPurchaseComplete(string strPID)
	{
		// Only the entry whose code equals the purchased product id reacts, so one purchase
		// message triggers one request even if several entries receive it.
		if (_itemInfo.code == strPID)
		{
			MonoSingleton<NordeRenProtocol>.instance.SendBuyCashItem(_itemInfo.code, string.Empty);
		}
	}

	void OnClickBuyItem() 
	{
		Debug.Log("OnClickBuyItem");

		if (_itemInfo.type == 1)
		{
			MonoSingleton<NordeRenProtocol>.instance.SendBuyCashItem(_itemInfo.code, string.Empty);
		}
		else if (_itemInfo.type == 2)
		{
			// Only a price strictly above the balance is refused. A price of 100 with exactly 100
			// gold goes through.
			if(_itemInfo.price > MonoSingleton<UserDataMgr>.instance.userGameInfo.gold)
			{
				NoticePopup.instance.NoticeBtn = CSVLoader<GameTextTable>.instance.GetData()[70006].desc;
				return;
			}

			// Doubled braces are literal braces in string.Format, so this queues a JSON object
			// with Command, UserID and ITEMID.
			string strBuyGoldItem = string.Format("{{\"Command\":10023, \"UserID\":\"{0}\", \"ITEMID\":{1}}}", MonoSingleton<UserDataMgr>.instance.userInfo.userID, _itemInfo.gameItemID);
			MonoSingleton<NordeRenProtocol>.instance.AddReqMSG(strBuyGoldItem);
		}
		else
		{
			if(_itemInfo.price > MonoSingleton<UserDataMgr>.instance.userGameInfo.bucks)
			{
				NoticePopup.instance.NoticeBtn = CSVLoader<GameTextTable>.instance.GetData()[70004].desc;
				return;
			}

            if(_itemInfo.type == 5)
            {
                // Buying is refused once the supply box count reaches boxInvCnt. For example, a
                // limit of 10 with 10 boxes is blocked.
                if(MonoSingleton<UserDataMgr>.instance.userGameInfo.boxInvCnt <= MonoSingleton<UserDataMgr>.instance.userGameInfo.supplyBox_Cnt)
                {
                    NoticePopup.instance.NoticeBtn = CSVLoader<GameTextTable>.instance.GetData()[70003].desc;
                    return;
                }
            }

			string strBuyItem = string.Format("{{\"Command\":10023, \"UserID\":\"{0}\", \"ITEMID\":{1}}}", MonoSingleton<UserDataMgr>.instance.userInfo.userID, _itemInfo.gameItemID);
			MonoSingleton<NordeRenProtocol>.instance.AddReqMSG(strBuyItem);

			// Type 4 items queue a second request with a different command right after the common
			// purchase request.
			if (_itemInfo.type == 4)
			{
				strBuyItem = string.Format("{{\"Command\":10030, \"UserID\":\"{0}\", \"ITEMID\":{1}}}", MonoSingleton<UserDataMgr>.instance.userInfo.userID, _itemInfo.gameItemID);
				MonoSingleton<NordeRenProtocol>.instance.AddReqMSG(strBuyItem);
			}
		}
	}

	void CompleteImage(Texture2D tex)
	{
		if (tex == null)
		{
			_itemImage.gameObject.SetActive(false);
		}
		else
		{
			_itemImage.gameObject.SetActive(true);
			// A new Material is built from the current one before the texture is assigned, so the
			// texture goes onto that separate instance.
			_itemImage.material = new Material(_itemImage.material);
			_itemImage.mainTexture = tex;
		}
	}
}
