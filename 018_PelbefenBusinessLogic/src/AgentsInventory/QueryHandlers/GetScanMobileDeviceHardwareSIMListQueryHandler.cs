/*
 * Lists ScanMobileDeviceHardwareSIM records by passing the whole query to GetAllAsync on
 * ScanMobileDeviceHardwareSIMRepository and wrapping the answer in a CommandResult.
 * GetReadDAORepository gives the GetListQueryHandler base that same repository.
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
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    public class GetScanMobileDeviceHardwareSIMListQueryHandler :
        GetListQueryHandler<GetScanMobileDeviceHardwareSIMListQuery, ScanMobileDeviceHardwareSIM>,
        IRequestHandler<GetScanMobileDeviceHardwareSIMListQuery, ICommandResult>
    {
        public GetScanMobileDeviceHardwareSIMListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<ScanMobileDeviceHardwareSIM> GetReadDAORepository()
        {
            return _context.ScanMobileDeviceHardwareSIMRepository;
        }

        /// <summary>
        /// The query goes to the repository unchanged, so paging and any filter must already be set
        /// on the query object by the sender.
        /// </summary>
        public async override Task<ICommandResult> Handle(GetScanMobileDeviceHardwareSIMListQuery request, CancellationToken cancellationToken)
        {
            return new CommandResult(await _context.ScanMobileDeviceHardwareSIMRepository.GetAllAsync(request));
        }
    }
}
