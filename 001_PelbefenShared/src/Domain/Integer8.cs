/*
 * Turns a numeric string into a wrapper holding DateTime.FromFileTime of that number, in local
 * time. Empty or non-numeric input yields null, and so does an out-of-range number, through the
 * catch.
 */
using System;

namespace Pelbefen.Shared.Domain
{
	public struct Integer8
    {
		public DateTime? DateTimeValue;

        public static Integer8? FromDateTimeString(string value)
        {
			try
			{
				if (String.IsNullOrEmpty(value))
				{
					return null;
				}
				if (Int64.TryParse(value, out var int8))
				{
                    var integer8 = new Integer8
                    {
                        DateTimeValue = DateTime.FromFileTime(int8)
                    };
                   return integer8;
				}

			}
			catch
			{
				return null;
			}
            return null;
		}
    }
}
