/*
 * A three-part version number kept as ints. It can be built from a dotted string, an int or byte
 * array, or three ints, and compared with > and < part by part from the left. Any input that does
 * not have exactly three parts leaves the version at 0.0.0.
 */
using System;

namespace Calderix.Communication
{
    public class VersionInfo
    {
        private const int vLength = 3;
        private int[] versionIntArray = new int[vLength];

        /// <summary>
        /// Returns the internal array itself, so writing to it changes this version.
        /// </summary>
        public int[] VersionArray
        {
            get {
                return versionIntArray;
            }
        }

        public byte[] Version
        {
            get
            {
                byte [] v = new byte[vLength];
                for (int n = 0; n < vLength; n++)
                {
                    // Each part keeps only its low 8 bits, so 256 becomes 0.
                    v[n] = (byte) versionIntArray[n];
                }
                return v;
            }
        }


        public override string ToString()
        {
            return versionIntArray[0].ToString() + "." + versionIntArray[1].ToString() + "." + versionIntArray[2].ToString();
        }



        public VersionInfo(string version)
        {
            // "1.2" leaves 0.0.0, and "1.x.3" gives 1.0.3, because a part that fails to parse
            // becomes 0.
            string [] v = version.Split( new char[] { '.' } );
            if ( v.Length == vLength )
            {
                for (int n = 0; n < vLength; n++)
                {
                    try
                    {
                        versionIntArray[n] = Convert.ToInt32(v[n]);
                    }
                    catch
                    {
                        versionIntArray[n] = 0;
                    }
                }
            }
        }


        public VersionInfo(int[] version)
        {
            if (version.Length == vLength)
            {
                for (int n = 0; n < vLength; n++)
                {
                   versionIntArray[n] = version[n];
                }
            }
        }

        public VersionInfo(byte[] version)
        {
            if (version.Length == vLength)
            {
                for (int n = 0; n < vLength; n++)
                {
                    versionIntArray[n] = version[n];
                }
            }
        }

        /// <summary>
        /// The parts are stored in argument order and printed in that order by ToString.
        /// </summary>
        public VersionInfo(int versionH, int versionL, int versionM)
        {
            versionIntArray[0] = versionH;
            versionIntArray[1] = versionL;
            versionIntArray[2] = versionM;
        }





        /// <summary>
        /// The first part that differs decides the result: 1.2.3 &gt; 1.1.9 is true because 2 &gt;
        /// 1. Equal versions give false for both operators.
        /// </summary>
        public static bool operator >( VersionInfo v1, VersionInfo v2 )
        {
            for (int n = 0; n < vLength; n++)
            { 
                if ( v1.VersionArray[n] > v2.VersionArray[n] )
                {
                    return true;
                }
                else if (v1.VersionArray[n] < v2.VersionArray[n])
                {
                    return false;
                }
            }

            return false;
        }



        public static bool operator <(VersionInfo v1, VersionInfo v2)
        {
            for (int n = 0; n < vLength; n++)
            {
                if (v1.VersionArray[n] < v2.VersionArray[n])
                {
                    return true;
                }
                else if (v1.VersionArray[n] > v2.VersionArray[n])
                {
                    return false;
                }
            }

            return false;
        }

    }
}
