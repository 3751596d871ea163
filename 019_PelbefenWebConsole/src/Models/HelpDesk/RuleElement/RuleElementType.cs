/*
 * Names the three kinds of rule element: condition, action and event.
 */
using Pelbefen.Web.Console.Models.Reports;

namespace Pelbefen.Web.Console.Models.HelpDesk.RuleElement
{
    public enum RuleElementType
    {
        Condition,
        Action,
        Event
    }
}
