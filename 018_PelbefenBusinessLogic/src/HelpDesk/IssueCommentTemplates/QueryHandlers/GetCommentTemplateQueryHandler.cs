/*
 * Fetches a single comment template; the generic GetQueryHandler performs the lookup, and this
 * class only supplies the repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplate.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueCommentTemplates.QueryHandlers;

public class GetCommentTemplateQueryHandler : GetQueryHandler<GetIssueCommentTemplateQuery, IssueCommentTemplate>
{
	public GetCommentTemplateQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{
	}

	/// <summary>
	/// The base reads from whatever repository this returns.
	/// </summary>
	protected override IReadDAORepository<IssueCommentTemplate> GetReadDAORepository()
	{
		return _context.IssueCommentTemplateRepository;
	}
}
