using System;
using System.Collections;

using Jalvalio.Utils;

namespace Jalvalio.Base
{
	/// <summary>
	/// Every field has a setter, so a shared instance can change under other holders.
	/// </summary>
	public class BaseItem
	{
		/// <summary>
		/// 아이템 타입 (0:계정포인트 1:게임포인트 2:게임아이템...)
		/// </summary>
		private int type;
		
		/// <summary>
		/// 아이템 ID
		/// </summary>
		private int id;
		
		/// <summary>
		/// 아이템 속성
		/// </summary>
		private int attr;
		
		/// <summary>
		/// 아이템 수량(계정포인트는 과금화폐, 게임포인트는 비과금화폐)
		/// </summary>
		private long count;
		
		/// <summary>
		/// Values are stored as given, with no range checks.
		/// </summary>
		public BaseItem (int type, int id, int attr, long count)
		{
			this.type = type;
			this.id = id;
			this.attr = attr;
			this.count = count;
		}	
		
		/// <summary>
		/// All fields are value types, so the copy shares no state with the source item.
		/// </summary>
		public BaseItem (BaseItem item)
		{
			if(item == null) {
				throw new System.ArgumentNullException("BaseItem null");
			}
			this.type = item.getType();
			this.id = item.getId();
			this.attr = item.getAttr();
			this.count = item.getCount();
		}
		
		/// <summary>
		/// Reads ITEM_TYPE, ITEM_ID, ITEM_ATTR and ITEM_CNT. Only ITEM_CNT goes through parseLong,
		/// because count is a long.
		/// </summary>
		public BaseItem (Hashtable item)
		{
			if(item == null) {
				throw new System.ArgumentNullException("Hashtable null");
			}
			this.type = Jalvalio.Utils.Util.parseInt(item["ITEM_TYPE"]);
			this.id = Jalvalio.Utils.Util.parseInt(item["ITEM_ID"]);
			this.attr = Jalvalio.Utils.Util.parseInt(item["ITEM_ATTR"]);
			this.count = Jalvalio.Utils.Util.parseLong(item["ITEM_CNT"]);
		}
		
		/// <summary>
		/// 아이템의 속성(선물,사용시 영향적용,해당사용자는 사용못함,등등 프로그램적으로 정해진것)를 리턴합니다.
		/// </summary>
		public int getAttr ()
		{
			return attr;
		}
		
		/// <summary>
		/// 수량 리턴
		/// </summary>
		public long getCount ()
		{
			return count;
		}
		
		/// <summary>
		/// 아이템 구분 ID
		/// </summary>
		public int getId ()
		{
			return id;
		}
		
		/// <summary>
		/// 아이템의 종류
		/// </summary>
		public int getType ()
		{
			return type;
		}
			
		/// <summary>
		/// 타입 설정
		/// </summary>
		public void setType(int type)
		{
			this.type = type;
		}
		
		public void setId(int id)
		{
			this.id = id;
		}
		
		public void setAttr(int attr)
		{
			this.attr = attr;
		}
		
		public void setCount(long count)
		{
			this.count = count;
		}
		
		public override string ToString ()
		{
			return string.Format("[BaseItem]ID:{0}, TYPE:{1}, ATTR:{2}, COUNT:{3}",
			                     getId(), getType(), getAttr(), getCount());
		}
	}
}
