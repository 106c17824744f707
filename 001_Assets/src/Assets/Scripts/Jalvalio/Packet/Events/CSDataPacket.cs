/*
 * Collects a one-to-one inquiry sent under the Event URL name. Content, email, phone and category
 * are each added to inPacket exactly as given, with no conversion or checks.
 */
using System;
using Jalvalio.Base;
using Jalvalio.Utils;

namespace Jalvalio.Packet
{
	/// <summary>
	/// 1:1 문의
	/// </summary>
	public class CSDataPacket : BaseArrayPacket {
		public const string PACKET_ELEMENTNAME = "csdata";
		public const string PACKET_ELEMENTNAME_SUB = "cs";
		public const string PACKET_URLNAME = "Event";
		
		public override string getElementSubName ()
		{
			return PACKET_ELEMENTNAME_SUB;
		}
		
		public override string getUrlName()
		{
			return PACKET_URLNAME;
		}
		
		public override string getElementName() {
			return PACKET_ELEMENTNAME;
		}
		
		public void setContent(string content) {
			inPacket.Add("content", content);
		}
		
		public void setEmail(String email) {
			inPacket.Add("email", email);
		}
		
		public void setPhone(String phone) {
			inPacket.Add("phone", phone);
		}
		
		/// <summary>
		/// Unlike the int category setters in the other event packets, this one takes the category
		/// as a string and stores it unchanged.
		/// </summary>
		public void setCategory(String category) {
			inPacket.Add("category", category);
		}
		
		public override string ToString ()
		{
			return string.Format("[CSDataPacket]ERROR:{0}, TIME:{1}",
			                     getError(), getTime());
		}
	}
}
