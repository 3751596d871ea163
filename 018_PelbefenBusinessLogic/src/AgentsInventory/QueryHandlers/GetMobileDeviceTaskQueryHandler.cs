/*
 * Loads one MobileDeviceTask by passing the query's Id to GetAsync on MobileDeviceTaskRepository
 * and wraps the returned value in a CommandResult. GetReadDAORepository supplies the same
 * repository to the GetQueryHandler base, but Handle is overridden to call it directly.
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

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    /// <summary>
    /// Returns a single mobile device task by id. It reads through _context rather than the _context
    /// accessor used by the list handlers.
    /// </summary>
    public class GetMobileDeviceTaskQueryHandler :
        GetQueryHandler<GetMobileDeviceTaskQuery, MobileDeviceTask>,
        IRequestHandler<GetMobileDeviceTaskQuery, ICommandResult>
    {
        public GetMobileDeviceTaskQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<MobileDeviceTask> GetReadDAORepository()
        {
            return _context.MobileDeviceTaskRepository;
        }

        public async override Task<ICommandResult> Handle(GetMobileDeviceTaskQuery request, CancellationToken cancellationToken)
        {

            // What an Id with no matching task yields depends on GetAsync; this handler wraps
            // whatever it returns without checking it.
            return new CommandResult(await _context.MobileDeviceTaskRepository.GetAsync(request.Id));
        }
    }
}
