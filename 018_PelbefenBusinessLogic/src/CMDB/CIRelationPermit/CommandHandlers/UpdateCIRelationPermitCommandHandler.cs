using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Web.DTO.CMDB.CIRelationPermit.Commands;


namespace Pelbefen.BusinessLogic.CMDB.CIRelationPermit.CommandHandlers
{
    /// <summary>
    /// Command handler for updating an existing CI relation permit in the CMDB.
    /// </summary>
    /// <remarks>
    /// This handler processes requests to modify existing CI relation permit records,
    /// ensuring data integrity and proper access control.
    /// </remarks>
    internal class UpdateCIRelationPermitCommandHandler : UpdateCommandHandler<UpdateCIRelationPermitCommand, Domain.Entities.CMDB.Relations.CIRelationPermit>
    {
        /// <summary>
        /// All update behaviour comes from UpdateCommandHandler; this class only supplies the
        /// repository.
        /// </summary>
        public UpdateCIRelationPermitCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        /// <summary>
        /// Gets the DAO repository for CI relation permit entities.
        /// </summary>
        /// <returns>The CI relation permit DAO repository instance for database operations</returns>
        protected override ICRUDDAORepository<Domain.Entities.CMDB.Relations.CIRelationPermit> GetCRUDDAORepository()
        {
            var DAORepository = _context.CIRelationPermitRepository;
            return DAORepository;
        }
    }
}
