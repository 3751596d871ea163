/*
 * Deletes comment-template conditions through the generic DeleteCommandHandler; the deletion steps
 * live in that base, and this class only supplies the repository it works on.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueCommentTemplateCondition.CommandHandlers;

public class RemoveIssueCommentTemplateConditionCommandHandler : DeleteCommandHandler<RemoveIssueCommentTemplateConditionCommand, Pelbefen.Domain.Entities.HelpDesk.IssueCommentTemplateCondition>
{
	public RemoveIssueCommentTemplateConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{
	}

	/// <summary>
	/// The base deletes from whatever repository this returns.
	/// </summary>
	protected override ICRUDDAORepository<Pelbefen.Domain.Entities.HelpDesk.IssueCommentTemplateCondition> GetCRUDDAORepository()
	{
		return _context.IssueCommentTemplateConditionRepository;
	}
}
