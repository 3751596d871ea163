/*
 * Moves a date-time forward by a number of days, hours or minutes, chosen by a unit name.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Common;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions.Params;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Utilities;
using LinqKit;
using System.Linq.Expressions;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Core.Context;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
public partial class CIRelationDateDifferenceCondition : CIRelationCondition, ISubjectCondition
{
    private DateTime RoundUpDateTimeAndAddValue(DateTime dateTime, string timeUnit, int value)
    {
        // For "day" the time of day is dropped first, so 14:30 plus 2 gives midnight two days
        // later. Hours and minutes keep the time, and any unit string other than "day" or "hour"
        // is treated as minutes.
        return timeUnit switch
        {
            "day" => dateTime.Date.AddDays(value),
            "hour" => dateTime.AddHours(value),
            _ => dateTime.AddMinutes(value)
        };
    }

}
