/*
 * Supplies five named UI colors that switch to the standard named system colors when Windows
 * high-contrast mode is on and to fixed ARGB values otherwise. Gray is the exception and uses its
 * own ARGB values in both modes.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Calderix.GUI
{
    public struct CalteZaColor
    {
        public static Color Red
        {
            get
            {
                // Each getter reads SystemInformation.HighContrast on every access and caches
                // nothing, so a change of mode shows up on the next read.
                if (SystemInformation.HighContrast)
                    return Color.Red;
                else
                    return Color.FromArgb(0xFF, 0xF2, 0x52, 0x4E); 
            }
        }

        public static Color Orange
        {
            get
            {
                if (SystemInformation.HighContrast)
                    return Color.Orange;
                else
                    return Color.FromArgb(0xFF, 0xF7, 0xB2, 0x19);
            }
        }

        public static Color Green
        {
            get
            {
                if (SystemInformation.HighContrast)
                    return Color.Green;
                else
                    return Color.FromArgb(0xFF, 0x7B, 0xC1, 0x4D);
            }
        }

        public static Color Blue
        {
            get
            {
                if (SystemInformation.HighContrast)
                    return Color.Blue;
                else
                    return Color.FromArgb(0xFF, 0x52, 0x9A, 0xCC);
            }
        }

        public static Color Gray
        {
            get
            {
                // Unlike the other four colors, Gray never falls back to a named system color, and
                // its high-contrast value is darker than its normal one.
                if (SystemInformation.HighContrast)
                    return Color.FromArgb(0xFF, 0x64, 0x64, 0x64);
                else
                    return Color.FromArgb(0xFF, 0xBE, 0xBE, 0xBE);
            }
        }
    }
}
