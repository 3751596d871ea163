/*
 * Returns one protocol definition by way of the generic query handler, which supplies Handle and
 * needs only the repository this class provides.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Web.DTO.CMDB.Protocol.Queries;

namespace Pelbefen.BusinessLogic.AssetManagement.Protocol.QueryHandlers
{
    public class GetProtocolDefinitionQueryHandler : GetQueryHandler<GetProtocolDefinitionQuery, ProtocolDefinition>
    {
        public GetProtocolDefinitionQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Supplies ProtocolDefinitionRepository as the read source.
        /// </summary>
        protected override IReadDAORepository<ProtocolDefinition> GetReadDAORepository()
        {
            // Reads through _context, while the other handlers in this group use _context.
            return _context.ProtocolDefinitionRepository;
        }

    }
}
