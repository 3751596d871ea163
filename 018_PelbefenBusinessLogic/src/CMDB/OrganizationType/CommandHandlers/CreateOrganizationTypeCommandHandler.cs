/*
 * Creates organization type records using the inherited CreateCommandHandler unchanged. The only
 * specific choice is OrganizationTypesRepository as the write target.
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
    /// Obsługuje komendę utworzenia typu organizacji.
    /// </summary>
    public class CreateOrganizationTypeCommandHandler : CreateCommandHandler<CreateOrganizationTypeCommand, Pelbefen.Domain.Entities.Organizations.OrganizationType>
    {
        public CreateOrganizationTypeCommandHandler(
            DAOContext context,
            IMapper mapper)
            : base(context, mapper)
        {
        }

        /// <summary>
        /// The base create flow writes through the repository returned here, so this decides where
        /// new organization types are stored.
        /// </summary>
        protected override ICRUDDAORepository<Pelbefen.Domain.Entities.Organizations.OrganizationType> GetCRUDDAORepository()
        {
            return _context.OrganizationTypesRepository;
        }
    }
}
