/*
 * Create command that also carries the ID of the rule concerned.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Commands;
public class ScheduleRuleCommand : CreateCommand
{
    public Guid RuleId { get; set; }
}
