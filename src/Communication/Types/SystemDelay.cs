/*
 * Holds a channel delay and its on switch, tied to the delay set and get commands. Delay is
 * clamped to 0..maxDelay, and maxDelay is fixed at construction, so the constructors assign it
 * before Delay. On can also be driven through Flags, where only bit 0 counts. Each setter flags
 * Changed under lockObject and raises NewData, while Load copies delay and on directly.
 */
using System;
using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
	public class SystemDelay : DataType
	{
		public const double DefaultMaxDelay = 640.62;
		public const double MinDelay = 0.00;
		public const double DefaultDelay = 0.00;

		private double delay;
		private bool on;

		/// <summary>
		/// Default cap used when a constructor passes none; for example, a delay of 700 becomes
		/// 640.62.
		/// </summary>
		private double maxDelay = DefaultMaxDelay;

		public double MaxDelay
		{
			get
			{
				return maxDelay;
			}
		}

		public bool On
		{
			get
			{
				return on;
			}
			set
			{
				lock(lockObject)
				{
					on = value;
					Changed = true;
				}

				emitNewData();
			}
		}

		public SystemDelay(int deviceAddr,int dspAddrMsb,int channel,double delay,int flags, ChannelType channelType = ChannelType.None) : base(typeof(SetDelay),typeof(GetDelay),deviceAddr,dspAddrMsb,0x01,channel,1,channelType)
		{
			this.Delay = delay;
			this.Flags = flags;
		}

		//only for clone use
		public SystemDelay(SystemDelay delay) : base(typeof(SetDelay),typeof(GetDelay),delay.DeviceAddr,delay.DspAddrMsb,0x01,delay.Channel,1, delay.ChannelType)
		{
			// maxDelay is copied before Delay, which clamps against it.
			this.maxDelay = delay.MaxDelay;
			this.Delay = delay.Delay;
			this.Flags = delay.Flags;
		}

		public SystemDelay(int deviceAddr,int dspAddrMsb,int channel,double delay,bool on, ChannelType channelType = ChannelType.None) : base(typeof(SetDelay),typeof(GetDelay),deviceAddr,dspAddrMsb,0x01,channel,1,channelType)
		{
			this.Delay = delay;
			this.On = on;
		}

		public SystemDelay(int deviceAddr,int dspAddrMsb,int channel,double delay,bool on, double maxDelay, ChannelType channelType = ChannelType.None) : base(typeof(SetDelay),typeof(GetDelay),deviceAddr,dspAddrMsb,0x01,channel,1,channelType)
		{
			this.maxDelay = maxDelay;

			this.Delay = delay;
			this.On = on;
		}

		public double Delay
		{
			get
			{
				return delay;
			}
			set
			{
				lock(lockObject)
				{
					delay = RangeControl.MinMax(value,MinDelay,MaxDelay);

					Changed = true;
				}

				emitNewData();
			}
		}

		public void SetStackDelay(double delay)
		{
			this.Delay = delay;
			// Two setters run, so this raises NewData twice.
			this.On = true;
		}

		public int Flags
		{
			get
			{
				return On ? 0x01 : 0x00;
			}
			
			set
			{
				// Only bit 0 counts: Flags 3 turns On true and then reads back as 1.
				if((value & 0x01) == 0x01)
					On = true;
				else
					On = false;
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
			var loadData = data as SystemDelay;

			if(loadData == null) //wrong DataType
				return;

			// Copied without clamping, and maxDelay is not copied, so a loaded delay can exceed
			// this object's MaxDelay.
			this.delay = loadData.Delay;
			this.on = loadData.On;

			emitNewData();
		}

			#endregion

		public override string GetDescription()
		{
			return $"{ChannelType} delay channel {Channel}";
		}
	}
}
