/*
 * Holds one status snapshot of a two-channel amplifier: an AC status flag and, per channel,
 * protect, clip, short and open flags. It has no write command, only JalsatiaReadAmpStatus for
 * reading, and every flag is read-only. New values arrive only through Load, which copies all nine
 * flags from another instance under lockObject and then raises NewData. GetStatusId reduces the
 * snapshot to a single number.
 */
using System;
using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
    public class JalsatiaAmpStatus : DataType
    {
        bool ampAcStatus;

        bool protectCh1;
        bool protectCh2;
        bool clipCh1;
        bool clipCh2;
        bool shortCh1;
        bool shortCh2;
        bool openCh1;
        bool openCh2;

        public JalsatiaAmpStatus(int deviceAddr,
                                bool ampAcStatus,

                                bool protectCh1,
                                bool protectCh2,
                                bool clipCh1,
                                bool clipCh2,
                                bool shortCh1,
                                bool shortCh2,
                                bool openCh1,
                                bool openCh2)
            : base(null, typeof(JalsatiaReadAmpStatus), deviceAddr, 0, 0, 0, 0, ChannelType.None)
        {
            ignoreReadBackStatus = true;
            this.ampAcStatus = ampAcStatus;

            this.protectCh1 = protectCh1;
            this.protectCh2 = protectCh2;
            this.clipCh1 = clipCh1;
            this.clipCh2 = clipCh2;
            this.shortCh1 = shortCh1;
            this.shortCh2 = shortCh2;
            this.openCh1 = openCh1;
            this.openCh2 = openCh2;
        }

        public bool AmpAcStatus
        {
            get
            {
                return ampAcStatus;
            }
        }

        /// <summary>
        /// Returns 2 if either channel is in protect, otherwise 1 if ampAcStatus is false,
        /// otherwise 0. Protect takes precedence, so ampAcStatus false with protectCh2 true gives
        /// 2. The clip, short and open flags do not affect the result.
        /// </summary>
        public int GetStatusId()
        {
            if (protectCh1 || protectCh2)
                return 2;
            if (!ampAcStatus)
                return 1;
            return 0;
        }

        public bool ProtectCh1
        {
            get
            {
                return protectCh1;
            }
        }

        public bool ProtectCh2
        {
            get
            {
                return protectCh2;
            }
        }

        public bool ClipCh1
        {
            get
            {
                return clipCh1;
            }
        }

        public bool ClipCh2
        {
            get
            {
                return clipCh2;
            }
        }

        public bool ShortCh1
        {
            get
            {
                return shortCh1;
            }
        }

        public bool ShortCh2
        {
            get
            {
                return shortCh2;
            }
        }

        public bool OpenCh1
        {
            get
            {
                return openCh1;
            }
        }

        public bool OpenCh2
        {
            get
            {
                return openCh2;
            }
        }


        public override event EventHandler NewData;

        private void emitNewData()
        {
            if (NewData != null)
            {
                NewData(this, new EventArgs());
            }
        }

        public override void Load(DataType data, DataTypeNewDataEventTrigger trigger)
        {
            JalsatiaAmpStatus ampStatus = data as JalsatiaAmpStatus;
            // Any object that is not a JalsatiaAmpStatus, including null, leaves the snapshot
            // unchanged and raises no event.
            if (ampStatus == null)
                return;

            // The flags are copied together inside one lock, but the getters and GetStatusId read
            // them without taking it.
            lock (lockObject)
            {
                this.ampAcStatus = ampStatus.AmpAcStatus;

                this.protectCh1 = ampStatus.ProtectCh1;
                this.protectCh2 = ampStatus.ProtectCh2;
                this.clipCh1 = ampStatus.ClipCh1;
                this.clipCh2 = ampStatus.ClipCh2;
                this.shortCh1 = ampStatus.ShortCh1;
                this.shortCh2 = ampStatus.ShortCh2;
                this.openCh1 = ampStatus.OpenCh1;
                this.openCh2 = ampStatus.OpenCh2;
            }


            // NewData fires after the lock is released, so handlers run without holding
            // lockObject.
            emitNewData();
        }


    }
}
