/*
 * Adds or removes friends through the User endpoint. setCategory picks the operation, and each
 * addFriend call appends one entry with an id, name and URL to inArrayData.
 */
using System.Collections;
using Jalvalio.Base;
using Jalvalio.Utils;

namespace Jalvalio.Packet
{
	/**
	 * 친구 추가/삭제
	 */
	public class UserFriendsDataPacket : BaseArrayPacket
	{
		public const string PACKET_ELEMENTNAME = "userfriendsdata"; //packet root element명
		
		/** Element이름 */
		public const string PACKET_ELEMENTNAME_SUB = "friend";
		
		public const string PACKET_URLNAME = "User";
		
		/** 구분 - 친구추가 */
		public const int CATEGORY_ADD = 0;
		/** 구분 - 친구삭제 */
		public const int CATEGORY_REMOVE = 1;
		
		/** 구분 - 친구추가(Authseq설정하는 경우) */
		public const int CATEGORY_ADD_AUTHSEQ = 10;
		/** 구분 - 친구삭제(Authseq설정하는 경우) */
		public const int CATEGORY_REMOVE_AUTHSEQ = 11;

		public override string getElementSubName()
		{
			return PACKET_ELEMENTNAME_SUB;
		}

		public override string getUrlName()
		{
			return PACKET_URLNAME;
		}

		public override string getElementName()
		{
			return PACKET_ELEMENTNAME;
		}

		/// <summary>
		/// Stored under the key TYPE as the string that Util.parseString produces; for example,
		/// CATEGORY_REMOVE_AUTHSEQ goes in as the string form of 11.
		/// </summary>
		public void setCategory(int category)
		{
			inPacket.Add("TYPE", Util.parseString(category));
		}
		
		public void addFriend(string id, string name, string url)
		{
			Hashtable item = new Hashtable();
			item.Add("id", id);
			item.Add("name", name);
			item.Add("url", url);
			
			inArrayData.Add(item);
		}
		
		/// <summary>
		/// Fills name and url with empty strings, so every entry keeps all three keys.
		/// </summary>
		public void addFriend(string id)
		{
			addFriend(id, "", "");
		}
		
		public override string ToString ()
		{
			return string.Format("[UserFriendsDataPacket]ERROR:{0}, TIME:{1}", getError(), getTime());
		}
	}
}
