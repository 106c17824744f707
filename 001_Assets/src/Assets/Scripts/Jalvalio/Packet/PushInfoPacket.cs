/*
 * Sends a platform type to the Push endpoint and reads the project ID and push ID from the
 * top-level fields of the reply in outPacket. ToString appends both to the base description, so it
 * shows them only after a reply has arrived.
 */
using Jalvalio.Base;
using Jalvalio.Utils;


namespace Jalvalio.Packet
{
	public class PushInfoPacket : BaseArrayPacket
	{
		public const string PACKET_ELEMENTNAME = "pushinfo"; //packet root element명
		
		public const string PACKET_URLNAME = "Push";
		
		public const int PLATFORMTYPE_ANDROID = 1;
		public const int PLATFORMTYPE_IOS = 2;
		
		public override string getElementSubName()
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
		
		public void setPlatFormType(int platformtype)
		{
			inPacket.Add("platformtype", platformtype);
		}

		/// <summary>
		/// Reads from outPacket, the reply, so this value is meaningful only after the packet has
		/// been sent and answered.
		/// </summary>
		public string getProjectID()
		{
			return Util.parseString(outPacket["projectid"]);
		}

		public string getPushID()
		{
			return Util.parseString(outPacket["pushid"]);
		}
		
		public override string ToString ()
		{
			return string.Format ("{0}, PROJECTID:{1}, PUSHID:{2}", base.ToString(), getProjectID(), getPushID());
		}
	}
}
