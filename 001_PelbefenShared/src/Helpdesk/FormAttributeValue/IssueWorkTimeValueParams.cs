/*
 * Holds work-time parameters read from JSON by FromJson, which turns any deserialization failure
 * into null instead of an exception, so callers must check for null.
 */
namespace Pelbefen.Shared.Helpdesk.FormAttributeValue
{
	using Newtonsoft.Json;
	using System;

	public class IssueWorkTimeValueParams
	{
		public int Mode { get; set; }

		public string WorkTimeStr { get; set; }

		public int WorkTime { get; set; }

		public DateTime? WorkDate { get; set; }
		public DateTime? WorkStop { get; set; }

		public static IssueWorkTimeValueParams FromJson(string value)
		{
			try
			{
				return JsonConvert.DeserializeObject<IssueWorkTimeValueParams>(value);
			}
			catch
			{
				return null;
			}
		}
	}
}
