/*
 * Fetches one report definition type by id and returns the repository's result as it comes,
 * without mapping it to a DTO.
 */
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportDefinitionType;
using Pelbefen.Web.DTO.Reports.ReportDefinitionType.Queries;

namespace Pelbefen.BusinessLogic.Reports.ReportDefinitionType.QueryHandlers
{
    /// <summary>
    /// A plain MediatR handler with only a DAOContext, so it has no mapper and no base-class
    /// support.
    /// </summary>
    public class GetReportDefinitionTypeQueryHandler : IRequestHandler<GetReportDefinitionTypeQuery, ICommandResult>
    {
        private readonly DAOContext _context;

        public GetReportDefinitionTypeQueryHandler(DAOContext context)
        {
            _context = context;
        }

        public async Task<ICommandResult> Handle(GetReportDefinitionTypeQuery request, CancellationToken cancellationToken)
        {
            // The lookup is by id alone, with no include options and no query object.
            var dao = await _context.ReportDefinitionTypeRepository.GetAsync(request.Id);
            // The repository's result is wrapped unchanged, so the caller receives the
            // domain-level data rather than a ReportDefinitionTypeDto.
            return new CommandResult(dao);
        }
    }
}
