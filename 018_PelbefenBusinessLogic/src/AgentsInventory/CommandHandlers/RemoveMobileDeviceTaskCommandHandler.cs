/*
 * Deletes a mobile-device task entirely through the base DeleteCommandHandler's Handle, supplying
 * only the repository it works on.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AgentsInventory.Mobile;
using Pelbefen.Web.DTO.AgentsInventory.Commands;

namespace Pelbefen.BusinessLogic.AgentsInventory.CommandHandlers
{
    public class RemoveMobileDeviceTaskCommandHandler : DeleteCommandHandler<DeleteMobileDeviceTaskCommand, MobileDeviceTask>
    {
        public RemoveMobileDeviceTaskCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The base delete runs against whatever repository this returns, so changing it changes
        /// what the command removes.
        /// </summary>
        protected override ICRUDDAORepository<MobileDeviceTask> GetCRUDDAORepository()
        {
            return _context.MobileDeviceTaskRepository;
        }
    }
}
