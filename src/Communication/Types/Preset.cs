/*
 * Models preset, speaker, amplifier, password and sensor records exchanged with a device, each
 * bound in its base call to a set command type and a get command type, with null for the direction
 * it lacks. Most classes follow one pattern: a setter writes under lockObject, flags Changed and
 * raises NewData outside the lock, while Load accepts only its own type, copies fields straight in
 * and raises NewData. Every Name setter cuts the name to 16 characters and trims trailing spaces.
 * Command-style classes such as CurrentSpeakerPreset and PasswordLockControl store parameters,
 * then clear Readback and set Changed.
 */
using System;
using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
	/// <summary>
	/// Pairs the active preset number with its name; unlike the list entries below, both of its
	/// setters flag Changed and raise NewData.
	/// </summary>
	public class CurrentPresetName : DataType
	{
		public const int MinNr = 0;
		public const int MaxNr = 100;
		public const int MaxLength = 16;

		private int nr;
		private string name;

		/// <summary>
		/// Channel and DSP low address are 0 and the channel type is None; the setters run first,
		/// and the final Changed keeps the object flagged.
		/// </summary>
		public CurrentPresetName(int deviceAddr,int nr,string name) : base(typeof(SetPresetName),typeof(GetCurrentPresetName),deviceAddr,0x01,0,0,0,ChannelType.None)
		{
			Nr = nr;
			Name = name;
			
			Changed = true;
		}

		public string Name
		{
			get { return name; }
			set
			{
				lock(lockObject)
				{
					// Example: a 20-character name keeps its first 16 characters, then trailing
					// spaces are removed, so the stored name can be shorter than 16. A null value
					// throws here, since Length is read first.
					if(value.Length > MaxLength)
						name = value.Substring(0,MaxLength).TrimEnd();
					else
						name = value.TrimEnd();

					Changed = true;
				}

				emitNewData();
			}
		}
		
		public int Nr
		{
			get { return nr; }
			set 
			{
				lock(lockObject)
				{
					// Clamped to MinNr..MaxNr, so 150 becomes 100 and -3 becomes 0.
					nr = RangeControl.MinMax(value,MinNr,MaxNr);
				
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
			var loadData = data as CurrentPresetName;
			
			if(loadData == null) //wrong DataType
				return;

			// Copies without re-clamping Nr or re-trimming Name, since the source's values already
			// passed its own setters in its constructor.
			lock(lockObject)
			{
				name = loadData.Name;
				nr = loadData.Nr;
			}

			emitNewData();
		}

		#endregion

		public override string ToString()
		{
			// Gives, for example, "3 Live" for Nr 3 and name "Live".
			return Nr + " " + name;
		}

		public override string GetDescription()
		{
			return "current preset name";
		}
	}

	/// <summary>
	/// One entry of the preset name list, with a get command only; nr is passed twice to the base
	/// constructor, and Nr returns the inherited index.
	/// </summary>
	public class PresetName : DataType
	{
		public const int MinNr = 0;
		public const int MaxNr = 100;
		public const int MaxLength = 16;

		private string name;

		public PresetName(int deviceAddr,int nr,string name) : base(null,typeof(GetPresetName),deviceAddr,0x01,nr,0,nr,ChannelType.None)
		{	
			ignoreReadBackStatus = true;
			Name = name;
			
			Changed = true;
		}

		public string Name
		{
			get {return name;}
			// Unlike CurrentPresetName, this setter neither flags Changed nor raises NewData; the
			// constructor sets Changed itself afterwards, and Load raises the event.
			set
			{
				lock(lockObject)
				{
					if(value.Length > MaxLength)
						name = value.Substring(0,MaxLength).TrimEnd();
					else
						name = value.TrimEnd();
				}				
			}
		}
		
		public int Nr
		{
			get {return index;}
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
			var loadData = data as PresetName;
			
			if(loadData == null) //wrong DataType
				return;

			// Only the name is copied; the entry's number stays as it was built.
			lock(lockObject)
				name = loadData.Name;

			emitNewData();
		}

		#endregion

		public override string ToString()
		{
			return name;
		}
	}
	
	/// <summary>
	/// Command-only object for loading a speaker preset onto an output channel: there is no get
	/// command, and the NewData accessors discard every handler, so subscribers are never notified.
	/// </summary>
	public class CurrentSpeakerPreset : DataType
	{
		public const int MinNr = 0;
		public const int MaxNr = 100;
		public const int MaxLength = 16;

		private ushort speakerId;
		private byte companyId;
		private ushort versionWord;

		public byte CompanyId
		{
			get {return companyId;}
		}

		public ushort SpeakerId
		{
			get {return speakerId;}
		}

		public ushort VersionWord
		{
			get {return versionWord;} 
		}

		/// <summary>
		/// The DSP low address and index start at 0; LoadSpeaker sets index later.
		/// </summary>
		public CurrentSpeakerPreset(int deviceAddr,int dspAddrMsb,int channel) : base(typeof(LoadSpeakerPreset),null,deviceAddr,dspAddrMsb,0,channel,0,ChannelType.Output)
		{
			ignoreReadBackStatus = true;
		}

		public void LoadSpeaker(byte companyId,ushort speakerId,ushort versionWord)
		{
			// Shortcut that loads preset number 0.
			LoadSpeaker(companyId,speakerId,versionWord,0);
		}

		/// <summary>
		/// Stores the speaker identity and the preset number in index, then clears Readback before
		/// setting Changed; fields are written outside lockObject.
		/// </summary>
		public void LoadSpeaker(byte companyId,ushort speakerId,ushort versionWord,int presetNumber)
		{			
			this.companyId = companyId;
			this.speakerId = speakerId;
			this.versionWord = versionWord;
			this.index = presetNumber;

			Readback = false; //used as "execute" status for Changed = true;
			Changed = true;
		}

		#region DataType implementation
			
		public override void Load(DataType data,DataTypeNewDataEventTrigger trigger)
		{
			var loadData = data as CurrentSpeakerPreset;
			
			if(loadData == null) //wrong DataType
				return;

			// Goes through the three-argument overload, so index becomes 0 and Readback and
			// Changed are set just as for a fresh call.
			LoadSpeaker(loadData.CompanyId,loadData.SpeakerId,loadData.VersionWord);
		}
		
		public override event System.EventHandler NewData
		{
			add { return; }
			remove { return; }
		}
		#endregion
	}
	
	/// <summary>
	/// Read-back record of the speaker preset active on a channel, holding its identity, version
	/// bytes, feature bits and name, with a get command only.
	/// </summary>
	public class CurrentSpeakerPresetName : DataType
	{
		public const int MinNr = 0;
		public const int MaxNr = 100;
		public const int MaxLength = 16;

		private ushort speakerId;
		private byte companyId;

		private byte versionH;
		private byte versionL;
		private byte features;

		private string name;

		/// <summary>
		/// Read-back speaker preset name only supports speaker from a list with 255 speakers of 255 companies.
		/// </summary>
		public ushort SpeakerId
		{
			get {return speakerId;}
		}

		/// <summary>
		/// Read-back speaker preset name only supports speaker from a list with 255 speakers of 255 companies.
		/// </summary>
		public byte CompanyId
		{
			get {return companyId;}
		}

		public string VersionString
		{
			// Example: versionH 2 and versionL 5 give "2.5".
			get { return string.Format("{0}.{1}",versionH,versionL); }
		}

		public byte VersionH
		{
			get{return versionH;}
		}

		public byte VersionL
		{
			get{return versionL;}
		}

		public ushort VersionWord
		{
			// Packs the two bytes high-first: 2 and 5 give 2*256+5 = 517.
			get{return (ushort)(versionH * 256 + versionL);}
		}

		public byte Features
		{
			get{return features;}
		}

		//bits of features
		public bool FeatureStack
		{
			// Bit 0 of features; features 3 sets both flags, while features 2 sets only
			// FeatureSubArray.
			get{return (features & (1 << 0)) == (1 << 0);}
		}

		public bool FeatureSubArray
		{
			get{return (features & (1 << 1)) == (1 << 1);}
		}
			
		/// <summary>
		/// Identity, version and features stay zero with this constructor, so ToString shows the
		/// bare name.
		/// </summary>
		public CurrentSpeakerPresetName(int deviceAddr,int dspAddrMsb,int channel,int nr,string name) : 
			base(null,typeof(GetCurrentSpeakerPresetName),deviceAddr,dspAddrMsb,0,channel,nr,ChannelType.None)
		{	
			Name = name;
			
			Changed = true;
		}
		
		public CurrentSpeakerPresetName(int deviceAddr,int dspAddrMsb,int channel,int nr,string name, byte companyId, ushort speakerId, byte versionH, byte versionL, byte features) : 
			base(null,typeof(GetCurrentSpeakerPresetName),deviceAddr,dspAddrMsb,0,channel,nr,ChannelType.None)
		{	
			this.companyId = companyId;
			this.speakerId = speakerId;
			this.versionH = versionH;
			this.versionL = versionL;
			this.features = features;

			Name = name;
			
			Changed = true;
		}
		
		/// <summary>
		/// Takes versionH and versionL from WORD's H and L parts of versionWord, and raises NewData
		/// without flagging Changed; the fields are written outside lockObject.
		/// </summary>
		public void SetSpeaker(byte companyId,ushort speakerId,ushort versionWord,byte features)
		{
			this.companyId = companyId;
			this.speakerId = speakerId;

			WORD word = new WORD(); //split version word
			word.Word = versionWord;

			versionH = word.H;
			versionL = word.L;

			this.features = features;

			emitNewData();
		}

		public string Name
		{
			get {return name;}
			// Raises NewData but does not flag Changed; the constructors set Changed right after.
			set
			{
				lock(lockObject)
				{
					if(value.Length > MaxLength)
						name = value.Substring(0,MaxLength).TrimEnd();
					else
						name = value.TrimEnd();

				}				

				emitNewData();
			}
		}
		
		public int Nr
		{
			get {return index;}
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
			var loadData = data as CurrentSpeakerPresetName;
			
			if(loadData == null) //wrong DataType
				return;

			lock(lockObject)
			{
				companyId = loadData.CompanyId;
				speakerId = loadData.SpeakerId;
				versionH = loadData.VersionH;
				versionL = loadData.VersionL;
				name = loadData.Name;
				// Unlike SpeakerPresetName.Load, this also copies the preset number and feature
				// bits.
				index = loadData.Nr;
				features = loadData.Features;
			}

			emitNewData();
		}

		#endregion

		public string NameDisplay
		{
			get 
			{ 
				// A trailing " ?" is shown while Readback or Changed is set.
				if(Readback || Changed)
					return name + " ?";
				return name;
			}
		}

		public override string ToString()
		{
			// With version 0.0 the bare name is returned, without the " ?" marker even when
			// Readback or Changed is set; otherwise the result looks like "Top (2.5) ?".
			if(versionH == 0 && versionL == 0)
				return name;

			
			if(Readback || Changed)
				return string.Format("{0} ({1}) ?",name,VersionString);
			return string.Format("{0} ({1})",name,VersionString);
		}

		public override string GetDescription()
		{
			return string.Format("speaker preset channel {0}",this.Channel);
		}
	}
	
	/// <summary>
	/// One entry of the saved speaker preset list; it declares MinNr 1, unlike the other lists.
	/// </summary>
	public class SpeakerPresetName : DataType
	{
		public const int MinNr = 1;
		public const int MaxNr = 100;
		public const int MaxLength = 16;
		
		//speaker-specific saved preset data
		private ushort speakerId;
		private byte companyId;
		private byte versionH;
		private byte versionL;
		
		private string name;

		/// <summary>
		/// Read-back speaker preset name only supports speaker from a list with 255 speakers of 255 companies.
		/// </summary>
		public ushort SpeakerId
		{
			get {return speakerId;}
		}

		/// <summary>
		/// Read-back speaker preset name only supports speaker from a list with 255 speakers of 255 companies.
		/// </summary>
		public byte CompanyId
		{
			get {return companyId;}
		}

		public string VersionString
		{
			get { return string.Format("{0}.{1}",versionH,versionL); }
		}

		public byte VersionH
		{
			get{return versionH;}
		}

		public byte VersionL
		{
			get{return versionL;}
		}

		public ushort VersionWord
		{
			get{return (ushort)(versionH * 256 + versionL);}
		}
		
		/// <summary>
		/// Version bytes stay 0 with this constructor, so ToString shows only the name.
		/// </summary>
		public SpeakerPresetName(int deviceAddr,int nr,string name) : base(null,typeof(GetSpeakerPresetName),deviceAddr,0x01,nr,0,nr,ChannelType.None)
		{	
			ignoreReadBackStatus = true;
			Name = name;
			
			Changed = true;
		}
		
		/// <summary>
		/// Identity and version are written straight to the fields, with no checks.
		/// </summary>
		public SpeakerPresetName(int deviceAddr,int nr,string name,byte companyId, ushort speakerId, byte versionH, byte versionL) : 
			base(null,typeof(GetSpeakerPresetName),deviceAddr,0x01,nr,0,nr,ChannelType.None)
		{	
			ignoreReadBackStatus = true;

			this.companyId = companyId;
			this.speakerId = speakerId;
			this.versionH = versionH;
			this.versionL = versionL;
			
			Name = name;
			
			Changed = true;
		}

		public string Name
		{
			get {return name;}
			set
			{
				lock(lockObject)
				{
					if(value.Length > MaxLength)
						name = value.Substring(0,MaxLength).TrimEnd();
					else
						name = value.TrimEnd();
				}
			}
		}
		
		public int Nr
		{
			get {return index;}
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
			var loadData = data as SpeakerPresetName;
			
			if(loadData == null) //wrong DataType
				return;

			lock(lockObject)
			{
				companyId = loadData.CompanyId;
				speakerId = loadData.SpeakerId;
				versionH = loadData.VersionH;
				versionL = loadData.VersionL;
				// The preset number is not copied, only identity, version and name.
				name = loadData.Name;
			}

			emitNewData();
		}

		#endregion

		public override string ToString()
		{
			// Version 0.0 shows the bare name; otherwise the result looks like "Top (2.5)".
			if(versionH == 0 && versionL == 0)
				return name;
		
			return string.Format("{0} ({1})",name,VersionString);
		}
	}
	
	/// <summary>
	/// Read-back record of the amplifier preset active on a channel, holding peak power, gain and
	/// name, with a get command only.
	/// </summary>
	public class CurrentAmplifierPreset : DataType
	{
		public const int MinNr = 0;
		public const int MaxNr = 100;
		public const int MaxLength = 16;

		private int pwrPeak;
		private string name;
		
		// use -100 as default value, since 0dB might be valid
		private double gain = -100.0;
		
		/// <summary>
		/// pwrPeak and gain are taken as given, with no checks.
		/// </summary>
		public CurrentAmplifierPreset(int deviceAddr,int dspAddrMsb,int channel, int nr, string name, int pwrPeak, double gain) : 
			base(null,typeof(GetCurrentAmplifierPreset),deviceAddr,dspAddrMsb,0,channel,nr,ChannelType.None)
		{	
			this.pwrPeak = pwrPeak;
			this.gain = gain;
			Name = name;
			
			Changed = true;
		}
		
		/// <summary>
		/// Leaves pwrPeak at 0 and gain at -100, so IsAmpDataValid returns false until Load brings
		/// other values.
		/// </summary>
		public CurrentAmplifierPreset(int deviceAddr,int dspAddrMsb,int channel, int nr, string name) : 
			base(null,typeof(GetCurrentAmplifierPreset),deviceAddr,dspAddrMsb,0,channel,nr,ChannelType.None)
		{	
			Name = name;
			
			Changed = true;
		}
		
		public string Name
		{
			get {return name;}
			set
			{
				lock(lockObject)
				{
					if(value.Length > MaxLength)
						name = value.Substring(0,MaxLength).TrimEnd();
					else
						name = value.TrimEnd();
				}				
			}
		}
		
		public int Nr
		{
			get {return index;}
		}
		
		public int PwrPeak
		{
			get {return pwrPeak;}
		}
		
		public double Gain
		{
			get {return gain;}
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
			var loadData = data as CurrentAmplifierPreset;
			
			if(loadData == null) //wrong DataType
				return;

			// Copies the preset number as well as name, power and gain.
			lock(lockObject)
			{
				this.name = loadData.Name;
				this.pwrPeak = loadData.PwrPeak;
				this.index = loadData.Nr;
				this.gain = loadData.Gain;
			}

			emitNewData();
		}

		#endregion

		/// <summary>
		/// Both values must be strictly positive: gain 12 with pwrPeak 800 is valid, but gain 0 or
		/// pwrPeak 0 is not.
		/// </summary>
		public bool IsAmpDataValid()
		{
			// if gain is too high, even 0 (no shutdown) will probably be too much.
			// If the peak power is unknown, the speaker will be at risk.
			
			if ((gain > 0.0) && (pwrPeak > 0))
				return true;
			
			return false;
			
		}

		public override string ToString()
		{
			// Power and gain are shown only when IsAmpDataValid holds, for example "2 Club
			// PwrPeak/4Ohm: 800W Gain: 12dB".
			if(IsAmpDataValid())
				return Nr.ToString() + " " + name + " PwrPeak/4Ohm: " + pwrPeak.ToString() + "W Gain: " + gain.ToString() + "dB";
			return Nr.ToString() + " " + name;
		}

		public override string GetDescription()
		{
			return string.Format("amplifier preset channel {0}",this.Channel);
		}
	}
	
	// objects representing the data read back from the various objects
	public class AmpPower : DataType
	{
		/// <summary>
		/// These limits are read only by IsAmpDataValid; the Power setter stores any value
		/// unclamped.
		/// </summary>
		public const int MaxPower = 20000;
		public const int DefaultPower = 0;
		public const int MinPower = 1;
		private int power;
		
		public int Power
		{
			get {return power;}
			set
			{
				lock(lockObject)
				{
					power = value;
					Changed = true;
				}

				emitNewData();
			}
		}
		
		public AmpPower(int deviceAddr,int dspAddrMsb, int channel,int power) : base(null,typeof(GetAmpPower),deviceAddr,dspAddrMsb,0x01,channel,1,ChannelType.None)
		{
			this.Power = power;
		}
		
		#region DataType implementation

		public override event System.EventHandler NewData;

		private void emitNewData()
		{
			if(NewData != null)
				NewData(this,new EventArgs());
		}
		
		public bool IsAmpDataValid()
		{
			// Both bounds are exclusive, so valid power runs from 2 to 19999; the default 0,
			// MinPower 1 and MaxPower 20000 all fail.
			if ((power > MinPower) && (power < MaxPower))
				return true;
			
			return false;
			
		}

		public override void Load(DataType data,DataTypeNewDataEventTrigger trigger)
		{
			var loadData = data as AmpPower;
			
			if(loadData == null) //wrong DataType
				return;

			this.power = loadData.Power;

			emitNewData();
		}

		#endregion
	}
	
	public class AmpGain : DataType
	{
		public const double MaxGain = 1000.0;
		public const double DefaultGain = 0.00;
		/// <summary>
		/// MinGain comes from a float literal, so as a double it is just above 0.1, and a gain of
		/// exactly 0.1 fails IsAmpDataValid.
		/// </summary>
		public const double MinGain = 0.10f;
		private double gain;
		
		public double Gain
		{
			get {return gain;}
			set
			{
				lock(lockObject)
				{
					gain = value;
					Changed = true;
				}

				emitNewData();
			}
		}

		public AmpGain(int deviceAddr,int dspAddrMsb, int channel, double gain) : base(null,typeof(GetAmpGain),deviceAddr,dspAddrMsb,0x01,channel,1,ChannelType.None)
		{
			this.Gain = gain;
		}

		#region DataType implementation

		public override event System.EventHandler NewData;

		private void emitNewData()
		{
			if(NewData != null)
				NewData(this,new EventArgs());
		}
		
		public bool IsAmpDataValid()
		{
			// The bounds are exclusive, so DefaultGain 0 and MaxGain 1000 are both invalid.
			if ((gain > MinGain) && (gain < MaxGain))
				return true;
			
			return false;
			
		}

		public override void Load(DataType data,DataTypeNewDataEventTrigger trigger)
		{
			var loadData = data as AmpGain;
			
			if(loadData == null) //wrong DataType
				return;

			this.gain = loadData.Gain;

			emitNewData();
		}

		#endregion
	}
	
	/// <summary>
	/// Read-back lock state with a get command only; its values come from the constructor or Load,
	/// since there are no setters.
	/// </summary>
	public class PasswordLockStatus : DataType
	{
		//temporary data
		bool locked;
		bool allowUserPresetLoading;
		
		public PasswordLockStatus(int deviceAddr,bool locked, bool allowUserPresetLoading) : base(null,typeof(GetPasswordLockStatus),deviceAddr,0,0,0,0,ChannelType.None)
		{
			this.locked = locked;
			this.allowUserPresetLoading = allowUserPresetLoading;
		}

		public bool Locked
		{
			get {return locked;}
		}

		public bool AllowUserPresetLoading
		{
			get{return allowUserPresetLoading;}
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
			var loadData = data as PasswordLockStatus;
			
			if(loadData == null) //wrong DataType
				return;

			locked = loadData.Locked;
			allowUserPresetLoading = loadData.AllowUserPresetLoading;

			emitNewData();
		}

		#endregion

		public override string ToString()
		{
			// Shows "..." while Readback is set; an unlocked device reads "Not locked" whatever
			// allowUserPresetLoading holds.
			if(Readback)
				return "...";

			if(locked && !allowUserPresetLoading)
				return "Locked";

			if(locked && allowUserPresetLoading)
				return "Presets allowed";
			
			return "Not locked";
		}
	}

	/// <summary>
	/// Outgoing password command with a set command only; each public method stores a command code
	/// and its arguments, then clears Readback and sets Changed.
	/// </summary>
	public class PasswordLockControl : DataType
	{
		public const byte SET_PASSWORD = 0x01;
		public const byte DELETE_PASSWORD = 0x02;
		public const byte RESET_PASSWORD = 0xAC;
		
		//outgoing data
		private byte passwordCommand;
		private bool allowUserPresetLoading;
		private string password = "";
		
		public PasswordLockControl(int deviceAddr) : base(typeof(SetPasswordLock),null,deviceAddr,0,0,0,0,ChannelType.None)
		{
			ignoreReadBackStatus = true;
		}

		public byte PasswordCommand
		{
			get {return passwordCommand;}
		}

		public string Password
		{
			get {return password;}
		}
		
		public bool AllowUserPresetLoading
		{
			get {return allowUserPresetLoading;}
		}

		#region DataType implementation

		public override event System.EventHandler NewData;

		private void emitNewData()
		{
			if(NewData != null)
				NewData(this,new EventArgs());
		}

		#endregion

		/// <summary>
		/// The password is stored as given; its length is not checked here.
		/// </summary>
		public void SetPasswordLock(string password,bool allowUserPresetLoading)
		{
			this.password = password;
			this.allowUserPresetLoading = allowUserPresetLoading;
			this.passwordCommand = SET_PASSWORD;
			Readback = false; //Readback = false is used here as an execute state. See GetHasUpdate().
			Changed = true;
		}

		/// <summary>
		/// allowUserPresetLoading keeps the value an earlier call stored.
		/// </summary>
		public void DeletePasswordLock(string password)
		{
			this.password = password;
			this.passwordCommand = DELETE_PASSWORD;
			Readback = false; //Readback = false is used here as an execute state. See GetHasUpdate().
			Changed = true;
		}

		/// <summary>
		/// Only the command code changes; password and allowUserPresetLoading keep whatever an
		/// earlier call stored.
		/// </summary>
		public void ResetPasswordLock()
		{
			this.passwordCommand = RESET_PASSWORD;
			Readback = false; //Readback = false is used here as an execute state. See GetHasUpdate().
			Changed = true;
		}
	}

	/// <summary>
	/// Read-back main angle with a get command only; MainAngle is stored as given, with no clamp to
	/// MinAngle..MaxAngle.
	/// </summary>
	public class PositionSensor : DataType
	{

		public const double MaxAngle = 360.0;
		public const double DefaultAngle = 0.00;
		public const double MinAngle = -360.00;
		private double mainAngle;

		public PositionSensor(int deviceAddr,double mainAngle) :
			base(null,typeof(GetPositionSensor),deviceAddr,0x01,0x01,0x01,0x01,ChannelType.None)
		{
			ignoreReadBackStatus = true;
			this.MainAngle = mainAngle;
		}
		
		public double MainAngle
		{
			get {return mainAngle;}
			set
			{
				lock(lockObject)
				{
					mainAngle = value;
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
			var loadData = data as PositionSensor;
			
			if(loadData == null) //wrong DataType
				return;

			this.mainAngle = loadData.MainAngle;
			
			emitNewData();
		}

		#endregion
		
		public override string ToString()
		{
			if(Readback)
				return "...";

			// Rounded to one decimal, so 12.34 shows "12.3"; Math.Round sends midpoints to the
			// even digit by default.
			return System.Math.Round(MainAngle,1).ToString("0.0");
		}
	}
	
	/// <summary>
	/// Amplifier preset list entry with both set and get commands; gain starts at -100, so an entry
	/// built without amplifier data fails IsAmpDataValid.
	/// </summary>
	public class AmplifierPreset : DataType
	{
		public const int MinNr = 0;
		public const int MaxNr = 100;
		public const int MaxLength = 16;

		private int pwrPeak;
		private string name;
		
		// use -100 as default value, since 0dB might be valid
		private double gain = -100.0;
		
		public AmplifierPreset(int deviceAddr,int nr,string name) : base(typeof(SetAmplifierPreset),typeof(GetAmplifierPreset),deviceAddr,0x01,nr,0,nr,ChannelType.None)
		{	
			ignoreReadBackStatus = true;
			Name = name;
			
			Changed = true;
		}
		
		/// <summary>
		/// pwrPeak and gain are written to the fields, bypassing the setters' negative-to-zero
		/// clamps.
		/// </summary>
		public AmplifierPreset(int deviceAddr,int nr,string name, int pwrPeak, double gain) : base(typeof(SetAmplifierPreset),typeof(GetAmplifierPreset),deviceAddr,0x01,nr,0,nr,ChannelType.None)
		{	
			ignoreReadBackStatus = true;
			
			this.pwrPeak = pwrPeak;
			this.gain = gain;
			Name = name;
			
			Changed = true;
		}

		public string Name
		{
			get
			{return name;
			}
			set
			{
				lock(lockObject)
				{
					if(value.Length > MaxLength)
						name = value.Substring(0,MaxLength).TrimEnd();
					else
						name = value.TrimEnd();
				}				
			}
		}
		
		public int Nr
		{
			get {return index;}
		}
		
		public int PwrPeak
		{
			get {return pwrPeak;}
			set
			{
				lock(lockObject)
				{
					// Negative values become 0, so -50 is stored as 0.
					pwrPeak = value;
					
					if (pwrPeak < 0)
					{
						// Peak value required, unlike continuous power
						pwrPeak = 0;
					}
				}
			}
		}
		
		public double Gain
		{
			get {return gain;}
			set
			{
				lock(lockObject)
				{
					gain = value;
					
					// Negative gain is stored as 0, so -6 becomes 0, and that value still fails
					// IsAmpDataValid.
					if (gain < 0.0)
					{
						// No gain is needed
						gain = 0.0;
					}
				}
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
			var loadData = data as AmplifierPreset;
			
			if(loadData == null) //wrong DataType
				return;

			lock(lockObject)
			{
				// The preset number is not copied.
				this.name = loadData.Name;
				this.pwrPeak = loadData.PwrPeak;
				this.gain = loadData.Gain;
				
				// If either value is not strictly positive, both are zeroed together: gain 3 with
				// pwrPeak 0 leaves gain 0 and pwrPeak 0.
				if (!IsAmpDataValid())
				{
					gain = 0.0;
					pwrPeak = 0;
				}
			}

			emitNewData();
		}

		#endregion

		/// <summary>
		/// Same rule as in CurrentAmplifierPreset: both values must be strictly positive, so the
		/// default gain -100 fails.
		/// </summary>
		public bool IsAmpDataValid()
		{
			// if gain is too high, even 0 (no shutdown) will probably be too much.
			// If the peak power is unknown, the speaker will be at risk.
			
			if ((gain > 0.0) && (pwrPeak > 0))
				return true;
			
			return false;
			
		}

		/// <summary>
		/// Uses the same format as CurrentAmplifierPreset.ToString.
		/// </summary>
		public override string ToString()
		{
			if(IsAmpDataValid())
				return Nr.ToString() + " " + name + " PwrPeak/4Ohm: " + pwrPeak.ToString()+"W Gain: " + gain.ToString() + "dB";
			return Nr.ToString() + " " + name;
		}
	}
}
