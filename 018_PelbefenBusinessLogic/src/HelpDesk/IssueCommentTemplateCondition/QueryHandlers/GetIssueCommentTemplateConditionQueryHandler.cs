/*
 * Fetches a single comment-template condition; the generic GetQueryHandler performs the lookup,
 * and this class only supplies the repository it reads from.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplateCondition.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueCommentTemplateCondition.QueryHandlers;

public class GetIssueCommentTemplateConditionQueryHandler : GetQueryHandler<GetIssueCommentTemplateConditionQuery, Domain.Entities.HelpDesk.IssueCommentTemplateCondition>
{
	public GetIssueCommentTemplateConditionQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{
	}

	/// <summary>
	/// The base reads from whatever repository this returns.
	/// </summary>
	protected override IReadDAORepository<Domain.Entities.HelpDesk.IssueCommentTemplateCondition> GetReadDAORepository()
	{
		return _context.IssueCommentTemplateConditionRepository;
	}
}
