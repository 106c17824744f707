/*
 * Builds a message send request under the Event URL name. The toauthseq value, the text and the
 * attribute go into inPacket, and setItem adds four item fields so the message can carry an item.
 */
using Jalvalio.Base;
using Jalvalio.Utils;

namespace Jalvalio.Packet
{
	/// <summary>
	/// 메시지 SET
	/// </summary>
	public class MessageDataPacket : BaseArrayPacket {
		public const string PACKET_ELEMENTNAME = "messagedata";
		public const string PACKET_URLNAME = "Event";

		public override string getElementSubName ()
		{
			return null;
		}
		
		public override string getUrlName()
		{
			return PACKET_URLNAME;
		}
		
		public override string getElementName()
		{
			return PACKET_ELEMENTNAME;
		}
		
		public void setToAuthSeq(string authseq) {
			inPacket.Add("toauthseq", authseq);
		}

		public void setMessage(string message) {
			inPacket.Add("message", message);
		}
		
		public void setAttr(string msgattr) {
			inPacket.Add("attr", msgattr);
		}
		
		/// <summary>
		/// Adds itemtype, itemid, itemcnt and itemattr, each converted with Util.parseString. The
		/// count is a long and is converted the same way as the ints.
		/// </summary>
		public void setItem(int type, int id, int attr, long count) {
			inPacket.Add("itemtype", Util.parseString(type));
			inPacket.Add("itemid", Util.parseString(id));
			inPacket.Add("itemcnt", Util.parseString(count));
			inPacket.Add("itemattr", Util.parseString(attr));
		}
		
		public void setItem(BaseItem item) {
			// Unpacks a BaseItem into the four-value overload in type, id, attr, count order.
			setItem(item.getType(), item.getId(), item.getAttr(), item.getCount());
		}
		
		public override string ToString ()
		{
			return string.Format("[MessageDataPacket]ERROR:{0}, TIME:{1}", getError(), getTime());
		}
	}
}
