/*
 * Declares a handler for the HTTP-request-history status-code update command that overrides
 * nothing, so both construction and request handling come entirely from the generic base class.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers;

public class UpdateIssueHttpRequestHistoryStatusCodeRuleConditionCommandHandler
    (DAOContext context,
     IMapper mapper)
    : UpdateConditionCommandHandler<UpdateIssueHttpRequestHistoryStatusCodeRuleConditionCommand>(context, mapper)
{
}
