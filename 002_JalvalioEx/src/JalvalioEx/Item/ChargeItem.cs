/*
 * Tracks one item whose count goes up by one for every chargeSec seconds of server time. It
 * estimates the present server time by adding the local clock's elapsed time to the last server
 * timestamp. The item is set directly by the first constructor or setItem, or later when the info
 * request sent by the second constructor is answered in onCallbackResult. Update turns whole
 * elapsed periods into count, capped by itemMaxCount, and queues the new count on the shared
 * JalvalioManager; addItemCount and setItemCount change the count locally and send the change the
 * same way.
 */
using System;

using Jalvalio.Base;
using Jalvalio.Data;
using Jalvalio.Utils;
using Jalvalio;
using Jalvalio.Packet;

namespace JalvalioEx.Item
{
    public class ChargeItem
    {
        /// <summary>
        /// Last server time reported, moved forward by the item's attr seconds; Update advances it
        /// by local elapsed time on every call.
        /// </summary>
        private DateTime nowDate;
        /// <summary>
        /// Start of the current, not yet completed charge period; elapsed seconds are measured from
        /// here.
        /// </summary>
        private DateTime oldDate;

        /// <summary>
        /// Null until initialised; getRemainTime, Update, getItemCount, addItemCount and
        /// setItemCount return 0 or false while it is null.
        /// </summary>
        private BaseItem cgItem = null;
        private int chargeSec = 0;

        /// <summary>
        /// Local clock reading taken when nowDate was last set, so nowDate plus (DateTime.Now minus
        /// this) estimates the present server time.
        /// </summary>
        private DateTime oldTimeMillis;

        /// <summary>
        /// Upper bound for the count; 0 means no bound.
        /// </summary>
        private long itemMaxCount = 0;

        private String authID = null;

        public ChargeItem(ItemInfo info, String nowTime, int chargeSec)
        {
            this.chargeSec = chargeSec;
            setInit(info, nowTime);
        }

        /// <summary>
        /// Leaves the item null; it is filled in only when the server answers the info request in
        /// onCallbackResult.
        /// </summary>
        public ChargeItem(int itemID, int chargeSec, String authid)
        {
            this.chargeSec = chargeSec;
            this.authID = authid;

            sendItemInfoPacket(itemID);
        }

        private void setInit(ItemInfo info, String nowTime)
        {
            cgItem = new BaseItem(info.getType(), info.getId(), info.getAttr(), info.getCount());

            nowDate = TimeUtils.getServerTimeToDate(nowTime);
            // Update stores the leftover seconds of an unfinished period in attr, so adding attr
            // carries that partial period into the clock.
            nowDate = nowDate.AddSeconds(cgItem.getAttr());

            // Measuring starts at the item's registration time.
            oldDate = TimeUtils.getServerTimeToDate(info.getRegtime());
            oldTimeMillis = DateTime.Now;
        }

        public void setAuthID(String authID) { this.authID = authID; }
        public String getAuthID() {return authID; }

        public void setChargeSec(int chargeSec)
        {
            this.chargeSec = chargeSec;
        }

        public int getChargeSec()
        {
            return chargeSec;
        }

        public void setItemMaxCount(long itemMaxCount)
        {
            this.itemMaxCount = itemMaxCount;
        }

        public long getItemMaxCount()
        {
            return itemMaxCount;
        }


        public void setItem(BaseItem item, String updateTime, String nowTime)
        {
            cgItem = item;

            // The given update time becomes the start of the period being measured.
            oldDate = TimeUtils.getServerTimeToDate(updateTime);

            nowDate = TimeUtils.getServerTimeToDate(nowTime);
            nowDate = nowDate.AddSeconds(item.getAttr());

            oldTimeMillis = DateTime.Now;
        }

        public BaseItem getItem() { return cgItem; }

        /// <summary>
        /// Seconds until the next charge: elapsed whole seconds modulo chargeSec, subtracted from
        /// chargeSec. With chargeSec 300 and 1234 seconds elapsed, 1234 % 300 = 34, giving 266. An
        /// exact multiple gives chargeSec rather than 0. Returns 0 when no item is set or the count
        /// has reached itemMaxCount.
        /// </summary>
        public int getRemainTime()
        {
            if (cgItem == null)
            {
                return 0;
            }

            if (itemMaxCount != 0)
            {
                if (cgItem.getCount() >= itemMaxCount)
                {
                    return 0;
                }
            }

            DateTime now = nowDate.Add(DateTime.Now.Subtract(oldTimeMillis));
            // Ticks are 100 ns, so dividing by 10,000,000 gives whole seconds, truncated.
            long diff = (now.Ticks - oldDate.Ticks) / 10000000;

            return (int)(chargeSec - (diff % chargeSec));

        }
        /// <summary>
        /// Returns 0 when nothing changed, 1 when periods were added only locally, and 2 when the
        /// new count was also queued for the server.
        /// </summary>
        public int Update()
        {
            int count = 0;
            if (cgItem == null)
                return 0;

            DateTime now = DateTime.Now;

            // The clock estimate is advanced before the cap check, so it stays current even while
            // the item is full.
            nowDate += now.Subtract(oldTimeMillis);

            if (itemMaxCount != 0)
            {
                if (cgItem.getCount() >= itemMaxCount)
                {
                    // While full, the period start follows the clock, so time spent at the cap
                    // never turns into charges once the count drops.
                    oldDate = nowDate;
                    oldTimeMillis = now;
                    return count;
                }
            }

            long diff = (nowDate.Ticks - oldDate.Ticks) / 10000000;

            // For example, chargeSec 300 and diff 700 give 2 charges and attr 100, and oldDate
            // moves forward 600 s so the 100 s carry into the next period.
            long addCount = diff / chargeSec;
            if (addCount > 0)
            {
                long finCount = cgItem.getCount() + addCount;

                if (finCount > itemMaxCount && itemMaxCount != 0)
                {
                    finCount = itemMaxCount;
                }

                cgItem.setCount(finCount);
                // The cast applies to diff before the modulo.
                cgItem.setAttr((int)diff % chargeSec);

                oldDate = oldDate.AddSeconds(addCount * chargeSec);
                
                count = 1;

                if (netUpdate(cgItem))
                {
                    count += 1;
                }
            }

            // The local reference is reset on every call so the same elapsed time is not added to
            // nowDate twice.
            oldTimeMillis = now;

            return count;
        }

        /// <summary>
        /// Sends the whole item as operator 0 and reports whether it was queued; nothing is sent
        /// while the manager is not running or no authID is set.
        /// </summary>
        public bool netUpdate(BaseItem item)
        {
                if (!JalvalioManager.Instance().isRun())
                {                
                    return false;
                }
                if (string.IsNullOrEmpty(authID))
                {
                    return false;
                }

                sendItemDataPacket(0, item);
                return true;
        }

        private void sendItemDataPacket(int _operator, BaseItem item)
        {
            ItemsDataPacket data = new ItemsDataPacket();
            data.setmCallbackResult(new BasePacket.onCallbackResult(onCallbackResult));
            data.setAuthId(authID);
            data.addItem(_operator, item);
            JalvalioManager.Instance().addRequest(data);
        }

        private void sendItemInfoPacket(int itemID)
        {
            ItemsInfoPacket item = new ItemsInfoPacket();
            item.setmCallbackResult(new BasePacket.onCallbackResult(onCallbackResult));
            item.setAuthId(authID);
            item.setCategory(2);
            item.setValue(itemID);
            JalvalioManager.Instance().addRequest(item);
        }


        /// <summary>
        /// Errors are only logged. For itemsdata replies, results for this item with operator 1 or
        /// 2 overwrite the local count with the server's count, and operator 0 results leave it as
        /// is. An itemsinfo reply sets up the item from its first result and the packet's time.
        /// </summary>
        public void onCallbackResult(BasePacket packet)
        {
            if (packet.getError() != 0)
            {
                Log.e("CHARGE ITEM NET ERROR", Util.parseString(packet.getError()));
                return;
            }
            if (packet.getElementName().Equals("itemsdata"))
            {
                ItemsDataPacket data = (ItemsDataPacket)packet;

                for (int i = 0; i < data.getItemCount(); ++i)
                {
                    ItemResult itemData = data.getResult(i);

                    if (getItem().getId() == itemData.getId())
                    {
                        switch (itemData.getOperator())
                        {
                            case 1:
                            case 2:

                                getItem().setCount(itemData.getCount());

                                break;
                        }
                    }
                }
            }
            else if (packet.getElementName().Equals("itemsinfo"))
            {
                ItemsInfoPacket data = (ItemsInfoPacket)packet;

                if (data.getItemCount() > 0)
                {
                    ItemInfo itemData = data.getResult(0);
                    setInit(itemData, data.getTime());
                }
            }
        }

        public long getItemCount()
        {
            if (cgItem == null)
            {
                return 0;
            }
            return cgItem.getCount();
        }

        /// <summary>
        /// Changes the count by a delta and sends the delta's magnitude, as operator 1 for
        /// increases and 2 for decreases. For example, count 5 and delta -3 give 2 locally and send
        /// 3 with operator 2. A result below 0, no item, a stopped manager or a missing authID are
        /// rejected without touching the count.
        /// </summary>
        public bool addItemCount(long count)
        {
            if (cgItem == null)
            {
                return false;
            }

            long fin = cgItem.getCount() + count;

            if (fin < 0)
            {
                return false;
            }

            BaseItem itemData = new BaseItem(cgItem.getType(), cgItem.getId(), 0, 0);
            itemData.setAttr(0);
            itemData.setCount(Math.Abs(count));

            if (!JalvalioManager.Instance().isRun())
            {
                return false;
            }

            if (string.IsNullOrEmpty(authID))
            {
                return false;
            }

            // The local count is set before sending, and with a delta of 0 the method still
            // returns false after this assignment.
            cgItem.setCount(fin);

            if (count > 0)
            {
                sendItemDataPacket(1, itemData);
            }
            else if (count < 0)
            {
                sendItemDataPacket(2, itemData);
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Overwrites the count and clears attr, then sends the count as operator 0; no lower bound
        /// is checked here.
        /// </summary>
        public bool setItemCount(long count)
        {
            if (cgItem == null)
            {
                return false;
            }

            BaseItem itemData = new BaseItem(cgItem.getType(), cgItem.getId(), 0, 0);
            itemData.setAttr(0);
            itemData.setCount(count);
            
            if(!JalvalioManager.Instance().isRun())
            {
                return false;
            }
            
            if(string.IsNullOrEmpty(authID))
            {
                return false;
            }
            
            cgItem.setAttr(0);
            cgItem.setCount(count);
            sendItemDataPacket(0, itemData);
                              
            return true;
        }
    }
}
