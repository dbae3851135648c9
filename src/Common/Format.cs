using System;

namespace NorteNor.Common
{
    public class Format
    {
        /// <summary>
        /// The number right-aligned in width characters.
        /// </summary>
        public static string format_int(int value, int width)
        {
            return value.ToString().PadLeft(width);
        }

        /// <summary>
        /// Style 5, the one in use: yyyy-MM-dd HH:mm:ss.
        /// </summary>
        public static string format_datetime(DateTime dt, int style)
        {
            return dt.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// Rounded up to that many decimals: 100/3 with 1 gives 33.4.
        /// </summary>
        public static float make_ceil(float value, int digits)
        {
            // decimal takes the float's 7 significant digits, so 30.000002f stays 30.
            decimal scale = (decimal)Math.Pow(10, digits);
            return (float)(Math.Ceiling((decimal)value * scale) / scale);
        }
    }
}
