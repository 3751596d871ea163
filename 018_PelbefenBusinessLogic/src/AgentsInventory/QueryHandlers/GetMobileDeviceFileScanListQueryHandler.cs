/*
 * Lists ScanFile records by passing the whole query to GetAllAsync on ScanFileRepository and
 * wrapping what comes back in a CommandResult. GetReadDAORepository hands the same repository to
 * the GetListQueryHandler base.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Web.DTO.AgentsInventory.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    public class GetMobileDeviceFileScanListQueryHandler :
        GetListQueryHandler<GetMobileDeviceFileScanListQuery, ScanFile>,
        IRequestHandler<GetMobileDeviceFileScanListQuery, ICommandResult>
    {
        public GetMobileDeviceFileScanListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<ScanFile> GetReadDAORepository()
        {
            return _context.ScanFileRepository;
        }

        /// <summary>
        /// No agent or device filter is added here, so any narrowing must come from the query
        /// object that GetAllAsync receives.
        /// </summary>
        public async override Task<ICommandResult> Handle(GetMobileDeviceFileScanListQuery request, CancellationToken cancellationToken)
        {
            return new CommandResult(await _context.ScanFileRepository.GetAllAsync(request));
        }
    }
}
