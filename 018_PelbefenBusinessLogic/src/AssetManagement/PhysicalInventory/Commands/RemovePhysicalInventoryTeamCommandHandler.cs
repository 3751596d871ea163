/*
 * Deletes an inventory team definition using the generic delete handler, which only needs to be
 * told which repository to use.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.PhysicalInventory;
using Pelbefen.Web.DTO.CMDB.PhysicalInventory.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.PhysicalInventory.Commands
{
    public class RemovePhysicalInventoryTeamCommandHandler : DeleteCommandHandler<RemovePhysicalInventoryTeamCommand, PhysicalInventoryTeamDefinition>
    {
        public RemovePhysicalInventoryTeamCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The team definition repository is the only thing this handler supplies; request handling
        /// comes entirely from DeleteCommandHandler.
        /// </summary>
        protected override ICRUDDAORepository<PhysicalInventoryTeamDefinition> GetCRUDDAORepository()
        {
            return _context.PhysicalInventoryTeamDefinitionRepository;
        }
    }
}
