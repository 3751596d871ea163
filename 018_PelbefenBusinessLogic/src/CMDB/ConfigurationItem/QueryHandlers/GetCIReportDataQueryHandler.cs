/*
 * Answers configuration item report-data queries through the shared list-query base handler. The
 * base handler drives the query, and this class supplies only the repository to read from. The
 * constructor also receives the conditional group service and the calling-user service and keeps
 * them in fields.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItem.QueryHandlers
{

    public class GetCIReportDataQueryHandler
    : GetListQueryHandler<GetCIReportDataQuery, Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>
    {
        private readonly UserConditionalGroupService conditionalService;
        private readonly ICallingUserService callingUserService;

        public GetCIReportDataQueryHandler(DAOContext context, UserConditionalGroupService conditionalService, ICallingUserService callingUserService, IMapper mapper) : base(context, mapper)
        {
            this.conditionalService = conditionalService;
            this.callingUserService = callingUserService;
        }

        /// <summary>
        /// The base list handler calls this to get the repository it queries, so report data comes
        /// from the configuration item repository.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem> GetReadDAORepository()
        {
            return _context.ConfigurationItemRepository;
        }
    }

}
