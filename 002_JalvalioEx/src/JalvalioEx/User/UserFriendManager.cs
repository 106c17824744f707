/*
 * Keeps a local friend list keyed by login ID and reconciles it with the server's list. Sync
 * stores the auth ID and result callback, then requests the user's own info. That reply fills
 * mMyInfo and requests the server friend list, and that reply is compared with the local list by
 * netUpdate, which queues an add request for friends held only locally and a remove request for
 * friends held only on the server. onCallbackResult handles every reply and counts the add and
 * remove replies down in mPacketCount. It reports FRIEND_SUCCESS when none remain, or the failing
 * step on an error. The own user is held apart from mFriend but is counted and listed with the
 * friends.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Jalvalio;
using Jalvalio.Base;
using Jalvalio.Data;
using Jalvalio.Packet;
using Jalvalio.Utils;

namespace JalvalioEx.User
{
    public class UserFriendManager
    {
        /// <summary>
        /// Passed to the callback to name the step that failed, or FRIEND_SUCCESS once
        /// reconciliation is complete.
        /// </summary>
        public enum STEP { FRIEND_USER, FRIEND_INFO, FRIEND_ADD, FRIEND_REMOVE, FRIEND_SUCCESS };
        public delegate void onUserFriendManageResult(int error, STEP step);

        /// <summary>
        /// Set by Sync, which replaces any earlier handler; every report checks it for null first.
        /// </summary>
        private event onUserFriendManageResult mCallbackResult;


        /// <summary>
        /// Add and remove replies still awaited in the current Sync, from 0 to 2.
        /// </summary>
        private int mPacketCount;

        private BaseUser mMyInfo;
        /// <summary>
        /// Local friends keyed by LoginID, each value a BaseUser.
        /// </summary>
        private Hashtable mFriend;
        /// <summary>
        /// Server friends keyed by login ID, rebuilt on each friend list reply; netUpdate removes
        /// matched entries so only those missing locally remain.
        /// </summary>
        private Hashtable mServerFriend;
        private string mAuthID;

        public UserFriendManager()
        {
            mFriend = new Hashtable();
        }
    

        public void ClearFriend()
        {
            mFriend.Clear();
        }
        /// <summary>
        /// Includes the own user when known, so the result is one more than the number of local
        /// friends.
        /// </summary>
        public int FriendCount()
        {
            int count = mFriend.Count;
            if (mMyInfo != null)
            {
                count++;
            }
            return count;
        }

        public bool AddFriend(string loginid, string nickname, string imgurl)
        {
            BaseUser user = new BaseUser();
            user.LoginID = loginid;
            user.NickName = nickname;
            user.ImgUrl = imgurl;
            return AddFriend(user);
        }

        /// <summary>
        /// An existing entry with the same LoginID is replaced; null or an empty LoginID is
        /// rejected.
        /// </summary>
        public bool AddFriend(BaseUser friend)
        {
            if (friend == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(friend.LoginID))
            {
                return false;
            }

            mFriend[friend.LoginID] = friend;

            return true;
        }

        public BaseUser getMyInfo()
        {
            return mMyInfo;
        }

        public void setMyInfo(BaseUser user)
        {
            mMyInfo = user;
        }

        public BaseUser getFriend(string loginid)
        {
            if (!mFriend.ContainsKey(loginid))
            {
                return null;
            }

            return (BaseUser) mFriend[loginid];
        }

        /// <summary>
        /// AuthSeq of every local friend in Hashtable order, which is unspecified, followed by the
        /// own user's. Within this class a friend's AuthSeq is set only by netUpdate, for friends
        /// found on the server.
        /// </summary>
        public ArrayList getFriendToAuthSeqList()
        {
            ArrayList list = new ArrayList();
            IDictionaryEnumerator iter = mFriend.GetEnumerator();
            while (iter.MoveNext())
            {
                BaseUser node = (BaseUser)iter.Value;
                list.Add(node.AuthSeq);

            }
            if (mMyInfo != null)
            {
                list.Add(mMyInfo.AuthSeq);
            }
            return list;
        }

        public ArrayList getFriends()
        {
            ArrayList list = new ArrayList();
            IDictionaryEnumerator iter = mFriend.GetEnumerator();
            while (iter.MoveNext())
            {
                list.Add(iter.Value);
            }
            if (mMyInfo != null)
            {
                list.Add(mMyInfo);
            }
            return list;
        }

        /// <summary>
        /// Replies are told apart by element name; any other element is treated as an add or remove
        /// reply and told apart by its tag.
        /// </summary>
        public void onCallbackResult(BasePacket packet)
        {
            if (packet.getError() != 0)
            {
                Log.d("UserFriendManager CALLBACK ERROR", Util.parseString(packet.getError()));
            }
        
            if (packet.getElementName().Equals("userfriendsinfo"))
            {
                if (packet.getError() != 0)
                {
                    if (mCallbackResult != null)
                    {
                        mCallbackResult(packet.getError(), STEP.FRIEND_INFO);
                    }
                    return;
                }
                UserFriendsInfoPacket data = (UserFriendsInfoPacket)packet;
                // A fresh table for each reply, so entries left over from an earlier netUpdate do
                // not linger.
                mServerFriend = new Hashtable();
                for (int i = 0; i < data.getItemCount(); ++ i)
                {
                    Jalvalio.Packet.UserFriendsInfoPacket.UserFriend thisFriend = data.getUserFriend(i);
                    mServerFriend.Add(thisFriend.getLoginid(), thisFriend);
                }

                // If nothing needs sending, success is reported at once, since no further replies
                // will arrive.
                mPacketCount = netUpdate();
                if (mPacketCount == 0)
                {
                    if (mCallbackResult != null)
                    {
                        mCallbackResult(0, STEP.FRIEND_SUCCESS);
                    }
                }
            }
            else if (packet.getElementName().Equals("userinfo"))
            {
                if (packet.getError() != 0)
                {
                    if (mCallbackResult != null)
                    {
                        mCallbackResult(packet.getError(), STEP.FRIEND_USER);
                    }
                    return;
                }
                UserInfoPacket data = (UserInfoPacket)packet;
                // Fields are overwritten on the existing object, so callers holding it through
                // getMyInfo or getFriends see the new values.
                if (mMyInfo == null)
                {
                    mMyInfo = new BaseUser();
                }
                mMyInfo.AuthSeq = data.getAuthSeq();
                mMyInfo.LoginID = data.getLoginId();
                mMyInfo.ImgUrl = data.getImgUrl();
                mMyInfo.NickName = data.getNickName();
                // The friend list is requested only after the own info is set, which netUpdate
                // relies on when it drops the own login ID.
                getUserFriendsInfo();
            }
            else
            {
                // Tag 0 marks add replies and any other value marks remove replies, matching the
                // tags set in AddFriendUpdate and RemoveFriendUpdate.
                int tag = Util.parseInt(packet.getTag());
                if (tag == 0)
                {
                    if (packet.getError() != 0)
                    {
                        if (mCallbackResult != null)
                        {
                            mCallbackResult(packet.getError(), STEP.FRIEND_ADD);
                        }
                        return;
                    }
                }
                else
                {
                    if (packet.getError() != 0)
                    {
                        if (mCallbackResult != null)
                        {
                            mCallbackResult(packet.getError(), STEP.FRIEND_REMOVE);
                        }
                        return;
                    }
                }

                // An error returns before this decrement, so after a failure FRIEND_SUCCESS is not
                // reported for that Sync.
                mPacketCount -= 1;

                if (mPacketCount == 0)
                {
                    if (mCallbackResult != null)
                    {
                        mCallbackResult(0, STEP.FRIEND_SUCCESS);
                    }
                }
            }        
        }

        /// <summary>
        /// Starts the chain; results arrive later through the callback, not through a return value.
        /// </summary>
        public void Sync(string authid, onUserFriendManageResult result)
        {
            mAuthID       = authid;
            mCallbackResult = result;
            getUserInfo();
        }

        private void getUserFriendsInfo()
        {
            UserFriendsInfoPacket packet = new UserFriendsInfoPacket();
            packet.setmCallbackResult(new Jalvalio.Base.BasePacket.onCallbackResult(onCallbackResult));
            packet.setmSecret(0);
            packet.setAuthId(mAuthID);
            packet.setCategory(0);

            JalvalioManager.Instance().addRequest(packet);
        }

        private void getUserInfo()
        {
            UserInfoPacket packet = new UserInfoPacket();
            packet.setmSecret(2);
            packet.setmCallbackResult(new Jalvalio.Base.BasePacket.onCallbackResult(onCallbackResult));
            packet.setAuthId(mAuthID);

            JalvalioManager.Instance().addRequest(packet);
        }

        /// <summary>
        /// Sends one request listing every friend held only locally, tagged 0 so its reply is
        /// counted as an add.
        /// </summary>
        private void AddFriendUpdate(ArrayList list)
        {
            UserFriendsDataPacket packet = new UserFriendsDataPacket();
            packet.setmCallbackResult(new Jalvalio.Base.BasePacket.onCallbackResult(onCallbackResult));
            packet.setmSecret(0);
            packet.setAuthId(mAuthID);

            for (int i = 0; i < list.Count; ++i)
            {
                BaseUser user = (BaseUser)list[i];
                packet.addFriend(user.LoginID);
                Log.d("AddFriendUpdate", user.LoginID);

            }
            packet.setCategory(0);
            packet.setTag(Util.parseString(0));
            JalvalioManager.Instance().addRequest(packet);
        }

        /// <summary>
        /// Sends one request listing every login ID left in the server table, tagged 1 so its reply
        /// is counted as a remove.
        /// </summary>
        private void RemoveFriendUpdate(Hashtable list)
        {
            UserFriendsDataPacket packet = new UserFriendsDataPacket();
            packet.setmCallbackResult(new Jalvalio.Base.BasePacket.onCallbackResult(onCallbackResult));
            packet.setmSecret(0);
            packet.setAuthId(mAuthID);


            IDictionaryEnumerator iter = list.GetEnumerator();
            while (iter.MoveNext())
            {
                Log.d("RemoveFriendUpdate", iter.Key.ToString());
                packet.addFriend(Util.parseString(iter.Key));
            }
            packet.setCategory(1);
            packet.setTag(Util.parseString(1));
            JalvalioManager.Instance().addRequest(packet);

        }

        /// <summary>
        /// For example, with local a and b and server b, c and the own ID: b receives the server
        /// AuthSeq and leaves the server table, a goes on the add list, the own ID is dropped and c
        /// remains to be removed, so two requests are sent and 2 is returned.
        /// </summary>
        private int netUpdate()
        {
            int iCount = 0;
            ArrayList addList = new ArrayList();
            IDictionaryEnumerator iter = mFriend.GetEnumerator();
            while (iter.MoveNext())
            {
                if (mServerFriend.ContainsKey(iter.Key))
                {
                    Jalvalio.Packet.UserFriendsInfoPacket.UserFriend userInfo = (Jalvalio.Packet.UserFriendsInfoPacket.UserFriend)mServerFriend[iter.Key];
                    ((BaseUser)iter.Value).AuthSeq = userInfo.getAuthseq();

                    mServerFriend.Remove(iter.Key);
                }
                else
                {
                    addList.Add(iter.Value);
                }
            }
            // Drops the own login ID so the own user is not sent for removal; mMyInfo is set by
            // the userinfo reply before this runs.
            mServerFriend.Remove(mMyInfo.LoginID);

            if (addList.Count > 0)
            {
                iCount++;
                AddFriendUpdate(addList);
            }
            if (mServerFriend.Count > 0)
            {
                iCount++;
                RemoveFriendUpdate(mServerFriend);
            }

            return iCount;
        }
    }
}
