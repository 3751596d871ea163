/*
 * Updates organization type records entirely through the inherited UpdateCommandHandler. The class
 * only supplies OrganizationTypesRepository as the repository to edit, and it is internal, unlike
 * the matching create handler.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationType.Commands;

namespace Pelbefen.BusinessLogic.CMDB.OrganizationType.CommandHandlers
{
    /// <summary>
    /// Obsługuje komendę aktualizacji typu organizacji.
    /// </summary>
    internal class UpdateOrganizationTypeCommandHandler : UpdateCommandHandler<UpdateOrganizationTypeCommand, Pelbefen.Domain.Entities.Organizations.OrganizationType>
    {
        public UpdateOrganizationTypeCommandHandler(
            DAOContext context,
            IMapper mapper)
            : base(context, mapper)
        {
        }

        /// <summary>
        /// This returns the same repository the create handler writes to, so updates reach the
        /// records that handler created.
        /// </summary>
        protected override ICRUDDAORepository<Pelbefen.Domain.Entities.Organizations.OrganizationType> GetCRUDDAORepository()
        {
            return _context.OrganizationTypesRepository;
        }
    }
}
