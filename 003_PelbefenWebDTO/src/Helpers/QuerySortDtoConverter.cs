/*
 * Lets TypeDescriptor-based binding turn a string into a QuerySortDto and back. ConvertFrom relies
 * on QuerySortDto's user-defined conversion from string, and ConvertTo on its ToString. Any other
 * pair of types goes to the base TypeConverter, which throws NotSupportedException for pairs it
 * can't handle.
 */
using Pelbefen.Web.DTO.Common;
using System.ComponentModel;
using System.Globalization;

namespace Pelbefen.Web.DTO.Helpers
{
	/// <summary>
	/// Converts between QuerySortDto and its "Member~Direction" text, so a sort term binds from a
	/// query string value.
	/// </summary>
	public class QuerySortDtoConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Only strings are converted here, so parsing the text is left entirely to
			// QuerySortDto's conversion operator.
			if (value is string s)
			{
				return (QuerySortDto)s;
			}

			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// Both checks must hold: a target other than string, or a value that is not a
			// QuerySortDto, falls through to the base.
			if (destinationType == typeof(string) && value is QuerySortDto sort)
			{
				return sort.ToString();
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
