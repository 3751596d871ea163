using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationType.Commands;

namespace Pelbefen.BusinessLogic.CMDB.OrganizationType.CommandHandlers
{
    /// <summary>
    /// Obsługuje komendę usunięcia typu organizacji.
    /// </summary>
    internal class DeleteOrganizationTypeCommandHandler : DeleteCommandHandler<DeleteOrganizationTypeCommand, Pelbefen.Domain.Entities.Organizations.OrganizationType>
    {
        public DeleteOrganizationTypeCommandHandler(
            DAOContext context,
            IMapper mapper)
            : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Pelbefen.Domain.Entities.Organizations.OrganizationType> GetCRUDDAORepository()
        {
            return _context.OrganizationTypesRepository;
        }

        /// <summary>
        /// System types, meaning those with a non-null SystemCode, are refused with InvalidRequest.
        /// The check runs before the base delete, so nothing is removed or committed for them.
        /// </summary>
        public override async Task<ICommandResult> Handle(DeleteOrganizationTypeCommand request, CancellationToken cancellationToken)
        {
            var d = await _context.OrganizationTypesRepository.GetAsync(request.Id);
            // The lookup is by Id, and the first returned record's SystemCode decides whether
            // deletion may proceed.
            if (d.Data[0].SystemCode != null)
            {
                return new CommandResult(Utilities.ResultStatus.BadRequest, "Nie można usunąć systemowego typu organizacji");
            }

            return await base.Handle(request, cancellationToken);
        }
    }
}
