/*
 * Weekly schedule with one ScheduleDayDto property for each day of the week, plus a list of
 * excluded dates, each with its own id.
 */
using Pelbefen.Web.DTO.Common;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Core.ScheduleDefinition;

using Pelbefen.Web.DTO.Common;
using System;
using System.Collections.Generic;

public class ScheduleDefinitionDto : BaseDto
{
    public Guid Id { get; set; }

    public string Name { get; set; }
    public string Description { get; set; }

    public ScheduleDayDto Monday{ get; set; }
    public ScheduleDayDto Tuesday { get; set; }
    public ScheduleDayDto Wenesday { get; set; }
    public ScheduleDayDto Thursday { get; set; }
    public ScheduleDayDto Friday { get; set; }
    public ScheduleDayDto Saturday { get; set; }
    public ScheduleDayDto Sunday { get; set; }


    public List<ScheduleExcludedDayDto> ExcludedDates { get; set; }
}

/// <summary>
/// An excluded date is a full DateTime, so any time-of-day part travels with it; this class does
/// not truncate it to the date.
/// </summary>
public class ScheduleExcludedDayDto : BaseDto
{
    public Guid Id { get; set; }
    public DateTime Date { get; set; }
}
