/*
 * Abstract base for a device parameter. It holds the parameter's address (device, DSP high and low
 * bytes, channel, function index, channel type) and the command types used to write and read it
 * back. Changed and Readback are public flags for pending work. StartReadback and RetryReadback
 * allow at most one retry of a readback. The Same* methods compare two values at different levels
 * of addressing.
 */
using System;

namespace Calderix.Communication.Types
{

	public abstract class DataType
	{
		/// <summary>
		/// Public fields that subclasses set when a value is edited and StartReadback sets to
		/// request a read.
		/// </summary>
		public bool Changed;
		public bool Readback;

		private int deviceAddr;
		private int dspAddrMsb;
		private int dspAddrLsb;
		private ChannelType channelType;
		protected int channel;
		protected int index;

		private Type handler;
		private Type readbackHandler;

		private int readbackFailed;
		private const int MAX_READBACK_RETRY = 1;

		protected bool ignoreReadBackStatus;



		private bool editOnlyIfChannelActive;



		public abstract event EventHandler NewData;


		// Max 1 try to readback from device
		public bool RetryReadback()
		{
			if (readbackFailed < MAX_READBACK_RETRY)
			{
				readbackFailed++;
				return true;
			}
			return false;
		}


		public void StartReadback()
		{
			// Types without a readback handler cannot be read back, so the flags are left
			// untouched.
			if ( readbackHandler == null ) return;

			if (!IgnoreReadBackStatus)
			{
				readbackFailed = 0;
				Readback = true;
				Changed = true;
			}
		}


		public bool IgnoreReadBackStatus { get { return ignoreReadBackStatus; } }


		/// <summary>
		/// Shared with subclasses, which lock it while updating their own value fields.
		/// </summary>
		protected object lockObject = new object();



		public DataType(	Type handler, 
							Type readbackHandler, 
							int deviceAddr, 
							int dspAddrMsb, 
							int dspAddrLsb, 
							int channel, 
							int index, 
							ChannelType channelType = ChannelType.None )
		{
			this.deviceAddr = deviceAddr;
			this.dspAddrMsb = dspAddrMsb;
			this.dspAddrLsb = dspAddrLsb;
			this.channel = channel;
			this.index = index;
			this.handler = handler;
			this.readbackHandler = readbackHandler;
			this.channelType = channelType;
			this.Changed = false;
			this.Readback = false;
		}

		public event EventHandler Removed;

		public void EmitRemoved()
		{
			if (Removed != null)
			{
				Removed(this, new EventArgs());
			}
		}





		public void SetEditOnlyIfChannelActive( bool editOnlyIfChannelActive )
		{
			this.editOnlyIfChannelActive = editOnlyIfChannelActive;
		}

		public bool EditOnlyIfChannelActive
		{
			get
			{
				return editOnlyIfChannelActive;
			}
		}



		public int Channel
		{
			get
			{
				return channel;
			}
		}

		public ChannelType ChannelType
		{
			get
			{
				return channelType;
			}
		}

		public int DspAddrMsb
		{
			get
			{
				return dspAddrMsb;
			}
		}
		

		public int DspAddrLsb
		{
			get
			{
				return dspAddrLsb;
			}
		}

		public int FunctionIndex
		{
			get
			{
				return index;
			}
		}

		public int DeviceAddr
		{
			get
			{
				return deviceAddr;
			}
		}

		public Type Handler
		{
			get
			{
				return handler;
			}
		}

		public Type ReadbackHandler
		{
			get
			{
				return readbackHandler;
			}
		}

		/// <summary>
		/// Compares type, channel type, channel and index; device and DSP addresses are ignored.
		/// </summary>
		public bool SameFunction(DataType d)
		{
			bool same = false;

			if (d != null)
			{
				if (GetType() == d.GetType()
					&& this.ChannelType == d.ChannelType
					&& Channel == d.Channel
					&& FunctionIndex == d.FunctionIndex)
				{
					same = true;
				}
			}

			return same;
		}


		/// <summary>
		/// Compares type and both DSP address bytes; device and channel are ignored.
		/// </summary>
		public bool SameDspAddrFunction(DataType d)
		{
			bool same = false;

			if ( d != null )
			{
				if ( GetType() == d.GetType()
					&& dspAddrMsb == d.dspAddrMsb
					&& dspAddrLsb == d.dspAddrLsb)
				{
					same = true;
				}
			}

			return same;
		}



		public bool SameFunctionIndex(DataType d)
		{
			bool same = false;

			if (d != null)
			{
				if (GetType() == d.GetType()
					&& FunctionIndex == d.FunctionIndex)
				{
					same = true;
				}
			}

			return same;
		}

		/// <summary>
		/// Like SameDspAddrFunction, but the device address must match as well.
		/// </summary>
		public bool SameElement(DataType d)
		{
			bool same = false;

			if (d != null)
			{
				if (GetType() == d.GetType()
					&& DeviceAddr == d.DeviceAddr
					&& dspAddrMsb == d.dspAddrMsb
					&& dspAddrLsb == d.dspAddrLsb)
				{
					same = true;
				}
			}

			return same;
		}


		/// <summary>
		/// The base version does nothing; subclasses copy the value from an object of their own
		/// type.
		/// </summary>
		public virtual void Load(DataType data, DataTypeNewDataEventTrigger trigger)
		{

		}

		public virtual string GetDescription()
		{
			// For example, channel 2 with index 1 gives the channel type, the class name and
			// "2.1".
			return ChannelType.ToString() + " " + string.Format("{0} {1}.{2}", this.GetType().Name, Channel, FunctionIndex);
		}
	}
}
