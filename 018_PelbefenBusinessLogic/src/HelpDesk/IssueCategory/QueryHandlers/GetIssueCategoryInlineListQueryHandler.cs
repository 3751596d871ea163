/*
 * Returns issue categories in grid form, limited to what the calling user may see. It first
 * fetches the category data access level from UserConditionalGroupService, then passes that level
 * with the whole request to GetAllForGridAsync, and returns the repository result as is, without
 * mapping to DTOs. Handle is declared without override, but the class lists IRequestHandler for
 * this query itself, so that interface maps to this method.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.Utilities;


namespace Pelbefen.BusinessLogic.HelpDesk.IssueCategory.QueryHandlers
{
    public class GetIssueCategoryInlineListQueryHandler : GetListQueryHandler<GetIssueCategoryInlineListQuery, Domain.Entities.HelpDdesk.IssueCategory>,
                                                          IRequestHandler<GetIssueCategoryInlineListQuery, ICommandResult>
    {
        private readonly UserConditionalGroupService conditionalGroupService;


        public GetIssueCategoryInlineListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalGroupService)
            : base(context, mapper)
        {
            this.conditionalGroupService = conditionalGroupService;
        }
        public async Task<ICommandResult> Handle(GetIssueCategoryInlineListQuery request, CancellationToken cancellationToken)
        {
            // The access level is read first so the repository can leave out rows the user may not
            // see.
            var accessLevels = await conditionalGroupService.GetIssueCategoryDataAccessLevel();
            var issueCategories = await _context.IssueCategoryRepository.GetAllForGridAsync(accessLevels, request);

            return new CommandResult(issueCategories);
        }
        /// <summary>
        /// The base list handler uses this repository, while Handle here calls the repository
        /// directly.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.HelpDdesk.IssueCategory> GetReadDAORepository()
        {
            return _context.IssueCategoryRepository;
        }
    }
}
