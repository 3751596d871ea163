/*
 * Looks up issue form definitions through a chain of fallbacks. It first queries with the full
 * request, then again with the issue category filter cleared. If that is still empty, it loads
 * every definition of the requested form type with a fresh, unfiltered DataQuery. Each step runs
 * only while the result so far has no rows, so the first non-empty result is the one returned. The
 * request object is changed in place along the way, so its IssueCategoryId is null after any
 * fallback has run.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueFormDefinition.Queries
{
    public class GetIssueFormDefinitionListQueryHandler : GetListQueryHandler<GetIssueFormDefinitionListQuery, Domain.Entities.Forms.FormDefinition>
    {
        public GetIssueFormDefinitionListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.Forms.FormDefinition> GetReadDAORepository()
        {
            return _context.FormDefinitionRepository;
        }

        public override async Task<ICommandResult> Handle(GetIssueFormDefinitionListQuery request, CancellationToken cancellationToken)

        {
            // First attempt: the category and every other filter in the request are applied as
            // given.
            var formDefinitionDao = await _context.FormDefinitionRepository.GetAllIssueFormDefinition(request);
            if (formDefinitionDao.Data.Count == 0)
            {
                // Clearing IssueCategoryId widens the search to definitions not tied to that
                // category. Because the request is mutated, every later step also sees null.
                request.IssueCategoryId = null;
                formDefinitionDao = await _context.FormDefinitionRepository.GetAllIssueFormDefinition(request);
            }
            if (formDefinitionDao.Data.Count == 0)
            {
                // From here each fallback selects by type alone and passes a new DataQuery, so the
                // request's own filters and paging no longer apply. A missing FormType becomes 0
                // through GetValueOrDefault, so it matches a branch only if a FormDefinitionType
                // member has the value 0.
                if (request.FormType.GetValueOrDefault() == (int)FormDefinitionType.Issue)
                {
                    request.IssueCategoryId = null;
                    formDefinitionDao = await _context.FormDefinitionRepository.GetAllByType((int)FormDefinitionType.Issue, new DataQuery());
                }
            }
            // If the FormDefinitionType members have distinct values, FormType matches at most one
            // of these branches, so at most one GetAllByType call runs. The repeated Count checks
            // then let the remaining branches fall through.
            if (formDefinitionDao.Data.Count == 0)
            {
                if (request.FormType.GetValueOrDefault() == (int)FormDefinitionType.Document)
                {
                    request.IssueCategoryId = null;
                    formDefinitionDao = await _context.FormDefinitionRepository.GetAllByType((int)FormDefinitionType.Document, new DataQuery());
                }
            }
            if (formDefinitionDao.Data.Count == 0)
            {
                if (request.FormType.GetValueOrDefault() == (int)FormDefinitionType.AnonymousIssue)
                {
                    request.IssueCategoryId = null;
                    formDefinitionDao = await _context.FormDefinitionRepository.GetAllByType((int)FormDefinitionType.AnonymousIssue, new DataQuery());
                }
            }
            if (formDefinitionDao.Data.Count == 0)
            {
                if (request.FormType.GetValueOrDefault() == (int)FormDefinitionType.IssueChange)
                {
                    request.IssueCategoryId = null;
                    formDefinitionDao = await _context.FormDefinitionRepository.GetAllByType((int)FormDefinitionType.IssueChange, new DataQuery());
                }
            }
            if (formDefinitionDao.Data.Count == 0)
            {
                // Example: a request with a category and FormType IssueClose finds nothing for
                // that category and nothing with the category cleared. It then skips the Issue,
                // Document, AnonymousIssue and IssueChange checks and loads all IssueClose
                // definitions here.
                if (request.FormType.GetValueOrDefault() == (int)FormDefinitionType.IssueClose)
                {
                    request.IssueCategoryId = null;
                    formDefinitionDao = await _context.FormDefinitionRepository.GetAllByType((int)FormDefinitionType.IssueClose, new DataQuery());
                }
            }

            if (formDefinitionDao.Data.Count == 0)
            {
                if (request.FormType.GetValueOrDefault() == (int)FormDefinitionType.IssueResume)
                {
                    request.IssueCategoryId = null;
                    formDefinitionDao = await _context.FormDefinitionRepository.GetAllByType((int)FormDefinitionType.IssueResume, new DataQuery());
                }
            }
            if (formDefinitionDao.Data.Count == 0)
            {
                if (request.FormType.GetValueOrDefault() == (int)FormDefinitionType.IssueConfirm)
                {
                    request.IssueCategoryId = null;
                    formDefinitionDao = await _context.FormDefinitionRepository.GetAllByType((int)FormDefinitionType.IssueConfirm, new DataQuery());
                }
            }
            // When every step comes back empty, the empty result of the last query that ran is
            // returned with no error status.
            return new CommandResult(formDefinitionDao);
        }
    }
}
