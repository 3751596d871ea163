/*
 * List query with three optional integer criteria: event code, module and business object.
 */
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Queries;

public class GetRuleDefinitionListQuery : BaseListQuery
{
    public int? TriggeringEventCode { get; set; }
    public int? Module { get; set; }
    public int? BusinessObject { get; set; }
}
