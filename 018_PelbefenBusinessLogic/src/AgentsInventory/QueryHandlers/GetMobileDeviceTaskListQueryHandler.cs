/*
 * Lists MobileDeviceTask records by passing the whole query to GetAllAsync on
 * MobileDeviceTaskRepository and wrapping the answer in a CommandResult. GetReadDAORepository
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

namespace Pelbefen.BusinessLogic.AgentsInventory.QueryHandlers
{
    public class GetMobileDeviceTaskListQueryHandler :
        GetListQueryHandler<GetMobileDeviceTaskListQuery, MobileDeviceTask>,
        IRequestHandler<GetMobileDeviceTaskListQuery, ICommandResult>
    {
        public GetMobileDeviceTaskListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<MobileDeviceTask> GetReadDAORepository()
        {
            return _context.MobileDeviceTaskRepository;
        }

        /// <summary>
        /// The handler adds no filter of its own; whatever narrowing applies comes from the query
        /// handed to GetAllAsync.
        /// </summary>
        public async override Task<ICommandResult> Handle(GetMobileDeviceTaskListQuery request, CancellationToken cancellationToken)
        {
            return new CommandResult(await _context.MobileDeviceTaskRepository.GetAllAsync(request));
        }
    }
}
