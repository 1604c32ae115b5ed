/*
 * Holds one measured signal value at a DSP address, read through ReadPrecisionSignal and exposed
 * read-only through Value; Io is fixed by the constructor. Load takes only the signal from a fresh
 * reading and raises NewData.
 */
using System;
using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
  public class PrecisionSignal : DataType
  {
    #region Declaration
    private double signal = 0;
    private int io = 0;
    #endregion

    #region Ctor
    /// <summary>
    /// signal and io are stored as given, with no range check.
    /// </summary>
    public PrecisionSignal(int deviceAddr, int dspAddrMsb, int dspAddrLsb, int channel, int index, int io, double signal, ChannelType channelType = ChannelType.None)
      : base(typeof(ReadPrecisionSignal), typeof(ReadPrecisionSignal), deviceAddr, dspAddrMsb, dspAddrLsb, channel, index, channelType)
    {

      this.signal = signal;
      this.io = io;
    }
    #endregion

    #region Properties
    public int Io
    {
      get
      {
        return io;
      }
    }
    #endregion

    #region Overrides
    public override void Load(DataType data, DataTypeNewDataEventTrigger trigger)
    {
      PrecisionSignal s = data as PrecisionSignal;
      if (s == null)
      {
        return;
      }

      // Only the signal is copied; io and the address fields keep the values given at
      // construction, and Changed is not touched.
      lock (this.lockObject)
      {
        this.signal = s.Value;
      }
      this.emitNewData();
    }
    #endregion

    #region Events
    public override event EventHandler NewData;
    private void emitNewData()
    {
      if (NewData != null)
      {
        NewData(this, new EventArgs());
      }
    }
    #endregion

    #region Public Properties
    public double Value
    {
      get
      {
        return signal;
      }
    }
    #endregion
  }
}
