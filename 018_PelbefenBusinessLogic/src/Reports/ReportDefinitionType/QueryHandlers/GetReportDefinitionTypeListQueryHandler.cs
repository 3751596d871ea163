/*
 * Lists report definition types that the caller may see for a given module. The related names are
 * requested first. The handler then asks the conditional group service for the caller's report
 * data access levels, and passes those levels, the caller's identity and the request to a
 * report-specific repository query. Each type is mapped to a DTO, and its name is translated into
 * the user's language.
 */
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportDefinitionType;
using Pelbefen.Web.DTO.Reports.ReportDefinitionType.Queries;

namespace Pelbefen.BusinessLogic.Reports.ReportDefinitionType.QueryHandlers
{
    /// <summary>
    /// The list runs through GetAllForReportAsync rather than the base class's generic list path.
    /// GetReadDAORepository only tells the base which repository it relies on.
    /// </summary>
    public class GetReportDefinitionTypeListQueryHandler : GetListQueryHandler<GetReportDefinitionTypeListQuery, Domain.Entities.ReportDefinitions.ReportDefinitionType>,
        IRequestHandler<GetReportDefinitionTypeListQuery, ICommandResult>
    {
        /// <summary>
        /// Supplies the caller's identity id for the access-filtered query.
        /// </summary>
        private readonly ICallingUserService callingUserService;
        /// <summary>
        /// Supplies the report data access levels that filter which types are returned.
        /// </summary>
        private readonly UserConditionalGroupService conditionalGroupService;

        public GetReportDefinitionTypeListQueryHandler(DAOContext context, IMapper mapper, ICallingUserService callingUserService, UserConditionalGroupService conditionalGroupService) : base(context, mapper)
        {
            this.callingUserService = callingUserService;
            this.conditionalGroupService = conditionalGroupService;
        }

        protected override Pelbefen.DataAccess.Core.Repositories.Common.IReadDAORepository<Domain.Entities.ReportDefinitions.ReportDefinitionType> GetReadDAORepository()
            => _context.ReportDefinitionTypeRepository;

        /// <summary>
        /// The Name includes have to be on the request before the query runs, so that the
        /// translation below has entries to read.
        /// </summary>
        public override async Task<ICommandResult> Handle(GetReportDefinitionTypeListQuery request, CancellationToken cancellationToken)
        {
            // Ensure related data is included
            request.AddWith("Name");
            // The nested "Name.Entries" path follows "Name", so both the translation and its
            // entries are loaded.
            request.AddWith("Name.Entries");

            // The levels are resolved for the calling user before the query, because the query
            // filters on them.
            var levels = await conditionalGroupService.GetReportDataAccessLevel();

            // The query receives the access levels, the caller's identity id, the requested
            // module, and the request as paging and include options. IdentityId.Value throws if
            // the caller has no identity id.
            return new CommandResult(
                (await _context.ReportDefinitionTypeRepository.GetAllForReportAsync(levels, callingUserService.IdentityId.Value, request.Module, request)
                ).Convert(x =>
                        {
                            // AutoMapper fills the DTO from the entity. Only the translated name
                            // is added by hand.
                            var dto = mapper.Map<ReportDefinitionTypeDto>(x);
                            // The name text is chosen by the context's UserLanguage. A type
                            // without a loaded Name gets a null NameTranslated.
                            dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
                            return dto;
                        })
            );
        }
    }
}
