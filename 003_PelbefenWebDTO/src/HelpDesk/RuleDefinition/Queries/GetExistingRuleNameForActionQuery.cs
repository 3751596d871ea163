using MediatR;
using System;

namespace Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Queries;

/// <summary>
/// Returns the name of a rule that already uses the given action, as a plain string rather than an
/// ICommandResult.
/// </summary>
public class GetExistingRuleNameForActionQuery
    : IRequest<string>
{
    /// <summary>
    /// Id of action
    /// </summary>
    public Guid ActionId { get; set; }
}
