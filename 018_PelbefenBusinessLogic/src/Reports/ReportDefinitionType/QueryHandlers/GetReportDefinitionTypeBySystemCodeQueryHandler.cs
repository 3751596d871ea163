/*
 * Looks up one report definition type by its system code and returns it as a
 * ReportDefinitionTypeDto. The DTO is wrapped in a single-item DataAccessResult and set to page 0.
 * The handler is a plain MediatR handler with its own context and mapper, and it does not use the
 * shared base classes. An unknown system code yields a NotFound result.
 */
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportDefinitionType;
using Pelbefen.Web.DTO.Reports.ReportDefinitionType.Queries;

namespace Pelbefen.BusinessLogic.Reports.ReportDefinitionType.QueryHandlers
{
    public class GetReportDefinitionTypeBySystemCodeQueryHandler : IRequestHandler<GetReportDefinitionTypeBySystemCodeQuery, ICommandResult>
    {
        private readonly DAOContext _context;
        private readonly IMapper _mapper;

        public GetReportDefinitionTypeBySystemCodeQueryHandler(DAOContext context, IMapper mapper)
        {
            _context = context;
            _mapper = mapper;
        }

        /// <summary>
        /// The related names are requested on the query object first. Then the type is fetched by
        /// system code, mapped, and wrapped.
        /// </summary>
        public async Task<ICommandResult> Handle(GetReportDefinitionTypeBySystemCodeQuery request, CancellationToken cancellationToken)
        {
            // Ensure related data is included
            request.AddWith("Name");
            // "Name" is added before the nested "Name.Entries" path, so both the translation and
            // its entries are requested.
            request.AddWith("Name.Entries");

            // The lookup uses the system code from the request, not an id.
            var reportTypeDao = _context.ReportDefinitionTypeRepository.GetBySystemCodeAsync(request.SystemCode);

            // Nothing is mapped when no type matches. The caller gets a NotFound status with no
            // data.
            if (reportTypeDao == null)
            {
                return new CommandResult(ResultStatus.NotFound);
            }

            // The single DTO is wrapped in the same paged result type that list queries use, so
            // callers handle both in the same way.
            var result = new DataAccessResult<ReportDefinitionTypeDto>
            (
                _mapper.Map<ReportDefinitionTypeDto>(reportTypeDao)
            );

            // Since we're fetching a single item, set page to 0
            result.SetPage(0);

            // The wrapped single-item result is returned as command data.
            return new CommandResult(result);
        }
    }
}
