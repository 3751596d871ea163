/*
 * A start and end TimeSpan pair. Nothing here checks that End follows Start.
 */
using System;
namespace Pelbefen.Web.Console.Models.Core.ScheduleDefinition;

public class TimeRangeVM
{
    public TimeSpan Start { get; set; }
    public TimeSpan End { get; set; }
}
