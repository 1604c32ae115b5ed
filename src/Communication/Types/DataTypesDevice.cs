/*
 * Two device-level parameters. DeviceAlias holds a device name cut to 16 characters, which falls
 * back to the name given at construction when it would be empty. CurrentPreset holds a preset
 * number between MinNr and MaxNr together with a name. Changing its number raises NewData and also
 * StartDataTypesReadback.
 */
using System;

using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
	/// <summary>
	/// device alias of a device
	/// </summary>
	public class DeviceAlias : DataType
	{
		public const int MaxLength = 16;
		private string name;
		/// <summary>
		/// The name passed to the constructor, used whenever a new name would be empty.
		/// </summary>
		private string defaultName;

		public DeviceAlias(int deviceAddr, string name)
			: base(typeof(SetDeviceAlias), typeof(GetDeviceAlias), deviceAddr, 1, 0, 0, 0)
		{
			// Must be assigned before Name, because the setter falls back to defaultName.
			defaultName = name;
			Name = name;
		}

		/// <summary>
		/// Device / Channel name, max 16 Characters (automaticaly adapted to max length)
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
			set
			{
				lock (lockObject)
				{
					// Longer values keep their first 16 characters, then trailing white space is
					// trimmed.
					if (value.Length > MaxLength)
					{
						name = value.Substring(0, MaxLength).TrimEnd(new char[] { });
					}
					else
					{
						name = value.TrimEnd(new char[] { });
					}
                    // Device Alias can contain empty characters but not completly empty
					if (name == "")
					{
						name = defaultName;
					}
					Changed = true;
				}
				emitNewData();
			}
		}


		/// <summary>
		/// NewData event
		/// </summary>
		public override event EventHandler NewData;

		/// <summary>
		/// emit new data event
		/// </summary>
		private void emitNewData()
		{
			if (NewData != null)
			{
				NewData(this, new EventArgs());
			}
		}

		public override void Load(DataType data, DataTypeNewDataEventTrigger trigger)
		{
			DeviceAlias n = data as DeviceAlias;

			if (n == null) return;

            // Device Alias can contain empty characters but not completly empty
            if (n.Name.Trim() != "")
            {
				lock (lockObject)
				{
					// Unlike the setter, this copies the name as it is, without cutting or
					// trimming. A name made only of white space is replaced by defaultName.
					name = n.Name;
				}
			}
			else
			{
				lock (lockObject)
				{
					name = defaultName;
				}
			}
			emitNewData();
		}

		public override string ToString()
		{
			return name;
		}

		public override string GetDescription()
		{
			return "device name";
		}
	}






	public class CurrentPreset : DataType
	{
		public const int MinNr = 0;
		public const int MaxNr = 100;
		public const int MaxLength = 16;
		private int nr;
		private string name;

		public CurrentPreset(int deviceAddr, int nr)
			: this(deviceAddr, nr, "")
		{
		}

		public CurrentPreset(int deviceAddr, int nr, string name)
			: base(typeof(LoadPreset), typeof(GetCurrentPreset), deviceAddr, 1, 0, 0, 0)
		{
			// The setter also raises NewData and StartDataTypesReadback, but nothing can be
			// subscribed yet during construction.
			Nr = nr;
			if (name.Length > MaxLength)
			{
				this.name = name.Substring(0, MaxLength).TrimEnd(new char[] { });
			}
			else
			{
				this.name = name.TrimEnd(new char[] { });
			}
			// Undoes the Changed flag set by the Nr setter, so a new preset starts out unchanged.
			Changed = false;
		}

		public string Name
		{
			get { return name; }
		}

		public int Nr
		{
			get
			{
				return nr;
			}
			set
			{
				lock (lockObject)
				{
					// The value is limited through RangeControl.MinMax against MinNr and MaxNr.
					nr = RangeControl.MinMax(value, MinNr, MaxNr);
					Changed = true;
				}
				emitNewData();
				// Only the setter raises this; Load does not start a readback.
				emitStartDataTypesReadback();
			}
		}


		public override event EventHandler NewData;
		public event EventHandler StartDataTypesReadback;

		private void emitNewData()
		{
			if (NewData != null)
			{
				NewData(this, new EventArgs());
			}
		}

		private void emitStartDataTypesReadback()
		{
			if (StartDataTypesReadback != null)
			{
				StartDataTypesReadback(this, new EventArgs());
			}
		}

		public override void Load(DataType data, DataTypeNewDataEventTrigger trigger)
		{
			CurrentPreset currentPreset = data as CurrentPreset;
			if (currentPreset == null) return;

			// Name and number are copied together under one lock, and Changed is not set.
			lock (lockObject)
			{
				name = currentPreset.Name;
				nr = currentPreset.Nr;
			}
			emitNewData();
		}

		public override string ToString()
		{
			return Nr + " " + name;
		}

		public override string GetDescription()
		{
			return "current preset";
		}
	}
}
