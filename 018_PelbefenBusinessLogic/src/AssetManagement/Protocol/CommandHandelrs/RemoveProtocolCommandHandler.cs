/*
 * Deletes a protocol relation through the generic delete handler, which works on the repository
 * chosen here.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Web.DTO.CMDB.Protocol.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.Protocol.CommandHandelrs
{
    public class RemoveProtocolCommandHandler : DeleteCommandHandler<RemoveProtocolCommand, ProtocolRelation>
    {
        public RemoveProtocolCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The entity here is ProtocolRelation, served by ProtocolRepository rather than by the
        /// protocol definition repository.
        /// </summary>
        protected override ICRUDDAORepository<ProtocolRelation> GetCRUDDAORepository()
        {
            return _context.ProtocolRepository;
        }
    }
}
