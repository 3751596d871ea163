/*
 * Lists ScanMobileDeviceApp records by passing the whole query to GetAllAsync on
 * ScanMobileDeviceAppRepository and wrapping the answer in a CommandResult. GetReadDAORepository
 * gives the GetListQueryHandler base that same repository.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Domain.Entities.AgentsInventory.SoftwareScan;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    public class GetScanMobileDeviceAppListQueryHandler :
        GetListQueryHandler<GetScanMobileDeviceAppListQuery, ScanMobileDeviceApp>,
        IRequestHandler<GetScanMobileDeviceAppListQuery, ICommandResult>
    {
        public GetScanMobileDeviceAppListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<ScanMobileDeviceApp> GetReadDAORepository()
        {
            return _context.ScanMobileDeviceAppRepository;
        }

        /// <summary>
        /// The query goes to the repository unchanged, so any agent or search filter must already
        /// be set on the query object.
        /// </summary>
        public async override Task<ICommandResult> Handle(GetScanMobileDeviceAppListQuery request, CancellationToken cancellationToken)
        {
            return new CommandResult(await _context.ScanMobileDeviceAppRepository.GetAllAsync(request));
        }
    }
}
