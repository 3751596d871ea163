using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Entities.Models.Scheduler;

/// The working time of one weekday as it is stored: the time ranges as one JSON string. No table holds it on its own.
[Owned]
public class ScheduleDayEF
{
	public ScheduleDayType DayType { get; set; }
	public TimeSpan? Start { get; set; }
	public TimeSpan? End { get; set; }

	/// The time ranges as JSON.
	public string TimeRanges { get; set; }

	/// The time ranges read back from TimeRanges.
	[JsonIgnore, System.ComponentModel.DataAnnotations.Schema.NotMapped]
	public List<ScheduleDayTimeRangeEF> TimeRangesDeserialized =>
		string.IsNullOrWhiteSpace(TimeRanges) ? new List<ScheduleDayTimeRangeEF>() : JsonConvert.DeserializeObject<List<ScheduleDayTimeRangeEF>>(TimeRanges) ?? new List<ScheduleDayTimeRangeEF>();
}
