/*
 * Loads categories for a tree node view through GetAllForParentAsync, limited by the user's
 * category access level. Each category is mapped to a DTO with its name and full path in the
 * user's language. After mapping, each returned DTO gets a HasChilderen flag from a separate
 * repository call, so a result of n categories costs n extra calls, awaited one after another.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.Utilities;


namespace Pelbefen.BusinessLogic.HelpDesk.IssueCategory.QueryHandlers
{
    public class GetIssueCategoryNodeListQueryHandler : GetListQueryHandler<GetIssueCategoryNodeListQuery, Domain.Entities.HelpDdesk.IssueCategory>,
                                                        IRequestHandler<GetIssueCategoryNodeListQuery, ICommandResult>
    {
        private readonly UserConditionalGroupService conditionalGroupService;
        public GetIssueCategoryNodeListQueryHandler(DAOContext context, UserConditionalGroupService conditionalGroupService, IMapper mapper)
                : base(context, mapper)
        {
            this.conditionalGroupService = conditionalGroupService;
        }


        protected override IReadDAORepository<Domain.Entities.HelpDdesk.IssueCategory> GetReadDAORepository()
        {
            return _context.IssueCategoryRepository;
        }
        public override async Task<ICommandResult> Handle(GetIssueCategoryNodeListQuery request, CancellationToken cancellationToken)
        {

            var accessLevels = await conditionalGroupService.GetIssueCategoryDataAccessLevel();
            // The request is passed as is, and the repository decides from it which categories are
            // loaded.
            var result = await _context.IssueCategoryRepository.GetAllForParentAsync(accessLevels, request);
            var dtoResult = result.Convert(x =>
            {
                // Only the name and full path are translated here; the description is not.
                var dto = mapper.Map<IssueCategoryDto>(x);
                dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
                dto.FullPathName = x.FullPathName?.GetText(_context.UserLanguage);
                return dto;
            });

            // The child checks run sequentially on the shared context, not in parallel.
            foreach (var category in dtoResult.Data)
            {
                // A category with no children gets false.
                category.HasChilderen = await _context.IssueCategoryRepository.HasCategoryChildren(category.Id);
            }

            return new CommandResult(dtoResult);
        }
    }
}
