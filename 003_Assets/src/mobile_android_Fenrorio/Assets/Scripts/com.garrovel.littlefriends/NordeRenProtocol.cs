/*
 * Writes a heart-time value to the server and reads the server's value back, using the shared
 * request manager. SetHeartTime queues a write packet. OnSendGetServerHeartTime queues a read
 * whose reply arrives in SetNordeRenServerHeartTime. That callback stores the converted server
 * time on the Zombie singleton, or reacts to two specific error codes.
 */
using Jalvalio.Base;
using Jalvalio.Data;
using Jalvalio.Packet;
using Jalvalio.Run;
using Jalvalio.Utils;
using UnityEngine;

public partial class NordeRenProtocol : MonoSingleton<NordeRenProtocol>
{
    public void SetHeartTime(long time)
    {
        // Only an ID equal to string.Empty stops the request here; a null ID still proceeds.
        if(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID == string.Empty) {
            return;
        }

        ObjectDataPacket pkt = null;

        if(pkt == null) {
            pkt = new ObjectDataPacket();

            pkt.setmCallbackResult(onNordeRenCallbackResult);
            pkt.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);

            ObjectInfo info = new ObjectInfo(6, "HEARTTIME");
            // The record index comes from HeratTimeUID, so the write targets that stored record.
            info.setmIdx(MonoSingleton<UserDataMgr>.instance.userGameInfo.HeratTimeUID);
            info.setDataToLong("VALUE", time);
            pkt.addObjectSet(info);
        }

        _norderenMgr.addRequest(pkt);
    }

    public void OnSendGetServerHeartTime()
    {
        Jalvalio.Packet.ObjectInfoPacket pkt = new Jalvalio.Packet.ObjectInfoPacket();

        pkt.setmCallbackResult(SetNordeRenServerHeartTime);
        pkt.setAuthId(MonoSingleton<UserDataMgr>.instance.userInfo.userAuthID);
        pkt.setCategory(1);
        pkt.setValue(6);

        _norderenMgr.addRequest(pkt);
    }

    public void SetNordeRenServerHeartTime(BasePacket packet)
    {
        if(packet.getError() != 0) {
            Log.d("CALLBACK ERROR", Util.parseString(packet.getError()));

            // Error codes other than these two return without changing any state.
            if(packet.getError() == 10003) {
                // Doubled braces in the format produce literal braces, so a UserID of abc gives
                // {"Command":10020, "UserID":"abc"}.
                _mostMSG = string.Format("{{\"Command\":10020, \"UserID\":\"{0}\"}}", MonoSingleton<UserDataMgr>.instance.userInfo.userID);
            }
            else if(packet.getError() == 10015) {
                NoticePopup.instance.NoticeBtn = "ERROR";
            }
            else {
                return;
            }
        }
        else {
            long tick = MonoSingleton<DateTimeManager>.instance.NordeRenTimeToTick(packet.getTime());
            MonoSingleton<Zombie>.instance.ServerHeartTime = tick;
        }
    }
}
