/*
 * Holds the changing link state of one device: the online or offline status id, consecutive
 * timeouts, the reconnect backoff and a running ping average. ComDevice drives it: Ack calls
 * SetOnline or SetOffline, Timeout calls Timeout or IncWaitForReconnect, and GetNextData asks
 * WaitForReconnect before each scan.
 */
using System;
using Calderix.Communication.Commands;
using Calderix.Communication.Types;

namespace Calderix.Communication
{
    internal class ComDeviceStatusControl : ComDeviceStatus
    {
        /// <summary>
        /// Number of consecutive timeouts needed while online before the device is set offline;
        /// SetOnline resets the count.
        /// </summary>
        private const int TIMEOUT_COUNT = 4;
        private int timeoutCount = 0;

        private int reconnectWait = 0;
        private int reconnectWaitCount = 0;

        private const int MAX_PING_AVERAGE = 10;
        private int pingAveragePos = 0;
        private int pingAverageDiv = 0;
        private int[] pingAverage = new int[MAX_PING_AVERAGE];

        public ComDeviceStatusControl(DeviceInfo info, ComNodeInfo node) : base(info)
        {
            this.comNodeInfo = node;
        }

        public void SetNode(ComNodeInfo comNodeInfo)
        {
            this.comNodeInfo = comNodeInfo;
        }


        public void SetOffline()
        {
            // Status id 2 is the offline state and 0 the online state, as SetOnline and NewPing
            // use them; ping -1 marks that there is no current round-trip value.
            statusId = 2;

            this.ping = -1;

            emitNewData();
        }

        public void Timeout()
        {
            timeoutCount++;

            if (timeoutCount >= TIMEOUT_COUNT)
            {
                timeoutCount = 0;
                SetOffline();
            }
        }

        /// <summary>
        /// Doubles the wait on each call, starting at 1 and capped at limit: with limit 100 the
        /// waits run 1, 2, 4, 8, 16, 32, 64, 100, 100.
        /// </summary>
        public void IncWaitForReconnect(int limit)
        {
            if (reconnectWait < 1)
            {
                reconnectWait = 1;
            }
            else
            {
                reconnectWait *= 2;
            }

            if (reconnectWait > limit)
            {
                reconnectWait = limit;
            }

            reconnectWaitCount = reconnectWait;
        }

        public void ResetReconnectWait()
        {
            reconnectWait = 0;
            reconnectWaitCount = 0;
        }

        /// <summary>
        /// Returns true while the device should keep waiting. The counter drops by one per call,
        /// and only when it goes below zero is it reloaded and false returned. So a wait of 2
        /// allows one scan every third call, and a wait of 0 allows one on every call.
        /// </summary>
        public bool WaitForReconnect()
        {
            bool ret = true;

            reconnectWaitCount--;

            if (reconnectWaitCount < 0)
            {
                reconnectWaitCount = reconnectWait;
                ret = false;
            }

            return ret;
        }

        public void SetOnline()
        {
            this.reconnectWait = 0;
            this.reconnectWaitCount = 0;
            statusId = 0;
            this.timeoutCount = 0;

            emitNewData();
        }

        /// <summary>
        /// Only samples taken while online count. The ten-slot ring buffer is averaged over the
        /// slots filled so far, so pings 10 and 21 give round(15.5) = 16; after ten samples, each
        /// new one replaces the oldest.
        /// </summary>
        public void NewPing(int newPing)
        {
            if (this.statusId == 0)
            {
                pingAverageDiv++;

                if (pingAverageDiv > MAX_PING_AVERAGE)
                {
                    pingAverageDiv = MAX_PING_AVERAGE;
                }

                pingAverage[pingAveragePos] = newPing;

                pingAveragePos++;
                if (pingAveragePos >= MAX_PING_AVERAGE)
                {
                    pingAveragePos = 0;
                }

                int sum = 0;
                for (int i = 0; i < pingAverageDiv; i++)
                {
                    sum += pingAverage[i];
                }

                ping = (int)Math.Round(sum / (float)pingAverageDiv);
            }
        }

    }

}
