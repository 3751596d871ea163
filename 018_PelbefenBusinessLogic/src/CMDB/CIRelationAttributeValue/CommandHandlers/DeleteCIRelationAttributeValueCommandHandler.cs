using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Web.DTO.CMDB.CIRelationAttributeValue.Commands;


namespace Pelbefen.BusinessLogic.CMDB.CIRelationAttributeValue.CommandHandlers
{
    /// <summary>
    /// Handles the deletion of AttributeValue records within the CMDB module.
    /// </summary>
    /// <remarks>This handler processes commands to remove AttributeValue records from the CMDB, ensuring that
    /// data  integrity and relationships within the CMDB are maintained. It is part of the CMDB module's command 
    /// handling infrastructure and adheres to the CQRS pattern.</remarks>
    internal class DeleteCIRelationAttributeValueCommandHandler : DeleteCommandHandler<DeleteCIRelationAttributeValueCommand, Domain.Entities.CMDB.Relations.CIRelationAttributeValue>
    {
        /// <summary>
        /// All delete behaviour comes from DeleteCommandHandler; this class only supplies the
        /// repository.
        /// </summary>
        public DeleteCIRelationAttributeValueCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        /// <summary>
        /// Gets the DAO repository for AttributeValue entities.
        /// </summary>
        /// <returns>The AttributeValue DAO repository instance for database operations</returns>
        protected override ICRUDDAORepository<Domain.Entities.CMDB.Relations.CIRelationAttributeValue> GetCRUDDAORepository()
        {
            var DAORepository = _context.CIRelationAttributeValueDAORepository;
            return DAORepository;
        }
    }
}
