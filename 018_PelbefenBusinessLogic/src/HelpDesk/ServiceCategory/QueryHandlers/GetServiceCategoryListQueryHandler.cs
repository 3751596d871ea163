/*
 * Answers a service-category list query by fetching the user's service-category access levels,
 * loading the matching categories with those levels and the request, and turning each into a DTO.
 * The name, description and full path on each DTO are resolved in the user's language, and the
 * converted data is returned as a CommandResult.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ServiceCategory.Queries;
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.Web.DTO.HelpDesk.ServiceCategory;

namespace Pelbefen.BusinessLogic.HelpDesk.ServiceCategory.QueryHandlers
{
    public class GetServiceCategoryListQueryHandler : GetListQueryHandler<GetServiceCategoryListQuery, Domain.Entities.HelpDdesk.ServiceCategory>, IRequestHandler<GetServiceCategoryListQuery, ICommandResult>
    {
        private readonly UserConditionalGroupService conditionalGroupService;

        public GetServiceCategoryListQueryHandler(DAOContext context, UserConditionalGroupService conditionalGroupService, IMapper mapper) : base(context, mapper)
        {
            this.conditionalGroupService = conditionalGroupService;
        }

        /// <summary>
        /// Points the base list handler at the service-category repository, the same one Handle
        /// queries directly.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.HelpDdesk.ServiceCategory> GetReadDAORepository() => _context.ServiceCategoryRepository;

        public override async Task<ICommandResult> Handle(GetServiceCategoryListQuery request, CancellationToken cancellationToken)
        {
            // The access levels limit which categories GetAllAsync may return for the current
            // user.
            var levels = await conditionalGroupService.GetServiceCategoryDataAccessLevel();
            var result = await _context.ServiceCategoryRepository.GetAllAsync(levels, request);

            // After the AutoMapper mapping, the three text fields are overwritten with the text
            // for the context's user language. A null translation leaves its field null instead of
            // throwing.
            var r = result.Convert<ServiceCategoryDto>(x =>
                {
                    var c = mapper.Map<ServiceCategoryDto>(x);
                    c.NameTranslated = x.Name?.GetText(_context.UserLanguage);
                    c.DescriptionTranslated = x.Description?.GetText(_context.UserLanguage);
                    c.FullPathName = x.FullPathName?.GetText(_context.UserLanguage);
                    return c;
                });

            return new CommandResult(r);
        }
    }
}
