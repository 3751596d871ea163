using AutoMapper;
using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers;

/// <summary>
/// Adds no override, so requests of this type are handled entirely by the base handler.
/// </summary>
public class CreateIssueHttpRequestHistoryStatusCodeRuleConditionCommandHandler(DAOContext context, IMapper mapper)
	: CreateConditionCommandHandler<CreateIssueHttpRequestHistoryStatusCodeRuleConditionCommand>(context, mapper)
{
	
}
