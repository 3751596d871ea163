/*
 * Declares a parameter class with no members, so it carries no settings.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;

public class RemoveObserverGroupFromIssueActionParams
{
}
