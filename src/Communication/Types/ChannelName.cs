/*
 * Holds a device or channel name as a DataType that is set with SetChannelName and read back with
 * GetChannelName. Every name passes through getNameString, which cuts it to 16 characters, trims
 * trailing white space and substitutes a default for an empty name on a non-zero channel. Setting
 * Name marks the value Changed and raises NewData; Load copies a name from another ChannelName
 * without marking it Changed.
 */
using System;
using Calderix.Communication.Commands;

namespace Calderix.Communication.Types
{
   /// <summary>
   /// Class to set and read device name, can be used for channel name too
   /// </summary>
   public class ChannelName : DataType
   {
      public const int MaxLength = 16;
      private string name;

       /// <summary>
       /// The DSP low address and the function index are both fixed at 1.
       /// </summary>
       public ChannelName( int deviceAddr, int dspAddrMsb, int channel, string name, ChannelType channelType = ChannelType.None)
           : base(typeof(SetChannelName), typeof(GetChannelName), deviceAddr, dspAddrMsb, 1, channel, 1, channelType)
      {
          // Going through the setter leaves Changed true as soon as the object is constructed.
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
              // Only the assignment is locked; NewData is raised after the lock is released.
              lock (lockObject)
              {
                  name = getNameString(value);
                  Changed = true;
              }
              emitNewData();
          }
      }


       private string getNameString( string s )
       {
           string value;


           // limit too 16
           if (s.Length > MaxLength)
           {
               // TrimEnd with an empty array removes trailing white space.
               value = s.Substring(0, MaxLength).TrimEnd(new char[] { });
           }
           else
           {
               value = s.TrimEnd(new char[] { });
           }

           // set default name if empty
           if (value == "" && channel != 0)
           {
               // For example, a blank name on input channel 3 becomes "Input 3". On channel 0 it
               // stays empty.
               if ( ChannelType == ChannelType.Input)
               {
                   value = string.Format("Input {0}", channel);
               } 
               else
               {
                   value = string.Format("Channel {0}", channel);
               }
           }


           return value;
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


      /// <summary>
      /// The trigger argument is not used, and Changed is left as it was.
      /// </summary>
      public override void Load( DataType data, DataTypeNewDataEventTrigger trigger )
      {
        

         ChannelName n = data as ChannelName;

         if (n == null) return;

         lock (lockObject)
         {
            name = getNameString( n.Name );
         }
         emitNewData();
      }

      public override string ToString()
      {
          return Name;
      }

      public override string GetDescription()
      {
          return ChannelType.ToString() + " " + string.Format("channel name channel {0}", Channel);
      }

   }

   

 
 

}
