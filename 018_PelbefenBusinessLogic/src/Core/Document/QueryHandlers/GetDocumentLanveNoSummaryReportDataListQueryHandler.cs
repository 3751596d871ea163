/*
 * Returns the data for the document summary report named LanveNo. Handle builds a
 * DocumentCustomReportDataBuilder from the context and the conditional group service, asks it for
 * the report rows for the request, and wraps them in a DataAccessResult inside a CommandResult.
 * The handler adds no filtering of its own.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Reports;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportData;
using Pelbefen.Web.DTO.Reports.ReportData.Queries.Documents;

namespace Pelbefen.BusinessLogic.Core.Document.QueryHandlers
{
    public class GetDocumentLanveNoSummaryReportDataListQueryHandler : IRequestHandler<GetDocumentLanveNoSummaryReportDataListQuery, ICommandResult>
    {
        private readonly DAOContext _context;
        private readonly UserConditionalGroupService _conditionalService;
        public GetDocumentLanveNoSummaryReportDataListQueryHandler(DAOContext context, UserConditionalGroupService conditionalService)
        {
            _context = context;
            _conditionalService = conditionalService;
        }
        public async Task<ICommandResult> Handle(GetDocumentLanveNoSummaryReportDataListQuery request, CancellationToken cancellationToken)
        {
            // A new builder is created on every call from the handler's injected context and
            // conditional group service.
            DocumentCustomReportDataBuilder _dataBuilder = new DocumentCustomReportDataBuilder(_context, _conditionalService);
            var result = new DataAccessResult<DocumentLanveNoSummaryDataDto>(await _dataBuilder.DocumentLanveNoSummaryReportData(request));
            // The total count is set to 0 whatever number of rows the builder returned.
            result.SetTotalCount(0);
            return new CommandResult(result);
        }

    }
}
