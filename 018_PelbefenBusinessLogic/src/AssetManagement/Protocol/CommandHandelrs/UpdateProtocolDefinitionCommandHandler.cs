/*
 * Updates a protocol definition through the generic update handler, which only needs the protocol
 * definition repository supplied here.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Web.DTO.CMDB.Protocol.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.Protocol.CommandHandelrs
{
    public class UpdateProtocolDefinitionCommandHandler : UpdateCommandHandler<UpdateProtocolDefinitionCommand, ProtocolDefinition>
    {
        public UpdateProtocolDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// All request handling comes from UpdateCommandHandler; this override only selects the
        /// repository.
        /// </summary>
        protected override ICRUDDAORepository<ProtocolDefinition> GetCRUDDAORepository()
        {
            return _context.ProtocolDefinitionRepository;
        }
    }
}
