/*
 * One day of a schedule: a ScheduleDayType, an optional overall start and end, and a list of time
 * ranges whose start and end are both non-nullable.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Core.ScheduleDefinition;

public class ScheduleDayDto:BaseDto
{
    public ScheduleDayType DayType { get; set; }
    public TimeSpan? Start { get; set; }
    public TimeSpan? End { get; set; }


    public List<ScheduleDayTimeRangeDto> TimeRanges { get; set; }

}

public class ScheduleDayTimeRangeDto
{
    public TimeSpan Start { get; set; }
    public TimeSpan End { get; set; }
}
