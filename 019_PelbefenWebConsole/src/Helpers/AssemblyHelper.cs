/*
 * Recovers a build timestamp stored in an assembly's informational version as "+build" followed by
 * fourteen digits in yyyyMMddHHmmss form. The stamp is read as UTC and converted to local time. A
 * missing attribute, a missing marker or an unparsable stamp all give default(DateTime).
 */
using System.Reflection;

namespace Pelbefen.Web.Console.Helpers;

public static class AssemblyHelper
{
	public static System.DateTime GetBuildDate(System.Reflection.Assembly assembly)
	{
		var attribute = assembly?.GetCustomAttribute<System.Reflection.AssemblyInformationalVersionAttribute>();
		if (attribute?.InformationalVersion is not string version)
			return default;

		const string BuildVersionMetadataPrefix = "+build";

		var index = version.IndexOf(BuildVersionMetadataPrefix);
		// Requires text before the marker, and the exact parse fails if anything follows the
		// fourteen digits.
		if (index > 0)
		{
			version = version.Substring(index + BuildVersionMetadataPrefix.Length);
			if (System.DateTime.TryParseExact(version, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out DateTime result))
			{
				result = System.TimeZoneInfo.ConvertTimeFromUtc(result, System.TimeZoneInfo.Local);
				return result;
			}
		}
		return default;
	}
}
