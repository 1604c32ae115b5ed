/*
 * Holds a channel's gate release as a whole number clamped to 1..10, tied to the gate-time set and
 * get commands. Setting Release flags Changed under lockObject and then raises NewData. Load
 * copies another GateTime's release without clamping or flagging Changed.
 */
using System;
using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
	public class GateTime : DataType
	{
		public const int MaxRelease = 10;
		public const int DefaultRelease = 5;
		public const int MinRelease = 1;

		protected int release;

		public GateTime(int deviceAddr,int dspAddrMsb,int channel,int release, ChannelType channelType = ChannelType.None)  : base(typeof(SetGateTime),typeof(GetGateTime),deviceAddr,dspAddrMsb,0x01,channel,1, channelType)
		{
			Release = release;
		}

		//only for clone use
		public GateTime(GateTime gateTime) : base(typeof(SetGateTime),typeof(GetGateTime),gateTime.DeviceAddr,gateTime.DspAddrMsb,0x01,gateTime.Channel,1, gateTime.ChannelType)
		{
			// The copy goes through the setter, so building it clamps again, flags Changed and
			// raises NewData.
			Release = gateTime.Release;
		}

		
		public int Release
		{
			get
			{
				return release;
			}
			set
			{
				lock(lockObject)
				{
					// Example: 0 becomes 1, and 12 becomes 10.
					release = RangeControl.MinMax(value,MinRelease,MaxRelease);

					Changed = true;
				}

				emitNewData();
			}
		}		
		
		#region DataType implementation

		public override event System.EventHandler NewData;

		private void emitNewData()
		{
			if(NewData != null)
				NewData(this,new EventArgs());
		}

		public override void Load(DataType data,DataTypeNewDataEventTrigger trigger)
		{
			var loadData = data as GateTime;
			
			if(loadData == null) //wrong DataType
				return;

			this.release = loadData.Release;

			emitNewData();
		}

		#endregion

		public override string GetDescription()
		{
			return $"{ChannelType} gate time channel {Channel}";
		}
	}
}
