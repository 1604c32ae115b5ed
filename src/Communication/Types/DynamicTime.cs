/*
 * Holds a channel's attack and release times, clamping each value in its setter and raising
 * NewData after every change. Each setter flags Changed under lockObject and raises the event
 * outside the lock. Load copies another DynamicTime's fields directly, so it skips clamping and
 * leaves Changed alone. Load ignores any other DataType.
 */
using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
	public class DynamicTime : DataType
	{
		public const double MaxAttack = 200.0;
		public const double DefaultAttack = 20.00;
		/// <summary>
		/// MinAttack and MinRelease come from float literals, so as doubles they sit just above
		/// 0.1, and a requested 0.1 is raised to that value.
		/// </summary>
		public const double MinAttack = 0.10f;

		public const double MaxRelease = 1000.0;
		public const double DefaultRelease = 200.00;
		public const double MinRelease = 0.10f;
		
		private double attack;
		private double release;

		public DynamicTime(int deviceAddr,int dspAddrMsb, int channel, double attack, double release, ChannelType channelType = ChannelType.None) : base(typeof(SetDynamicTime),typeof(GetDynamicTime),deviceAddr,dspAddrMsb,0x01,channel,1,channelType)
		{
			this.Attack = attack;
			this.Release = release;
		}

		//only for clone methods
		public DynamicTime(DynamicTime dynamicTime) : base(typeof(SetDynamicTime),typeof(GetDynamicTime),dynamicTime.DeviceAddr,dynamicTime.DspAddrMsb,dynamicTime.DspAddrLsb,dynamicTime.Channel,1, dynamicTime.ChannelType)
		{
			this.Attack = dynamicTime.Attack;
			this.Release = dynamicTime.Release;
		}


		public double Attack
		{
			get {return attack;}
			set
			{
				lock(lockObject)
				{
					// Example: 250 becomes MaxAttack 200, and 0.05 becomes MinAttack.
					attack = RangeControl.MinMax(value,MinAttack,MaxAttack);

					Changed = true;
				}

				emitNewData();
			}
		}

		public double Release
		{
			get {return release;}
			set
			{
				lock(lockObject)
				{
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
				NewData(this,new System.EventArgs());
		}

		public override void Load(DataType data,DataTypeNewDataEventTrigger trigger)
		{
			var loadData = data as DynamicTime;

			if(loadData == null) //wrong DataType
				return;

			this.attack = loadData.Attack;
			this.release = loadData.Release;

			emitNewData();
		}

		#endregion

		public override string GetDescription()
		{
			return $"{ChannelType} dynamic time channel {Channel}";
		}
	}
}
