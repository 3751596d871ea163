/*
 * Removes a person's organization link and then recomputes that person's structure fields. The
 * person is looked up by the link id while the link still exists. Two commits follow: the first
 * saves the removal, and the second saves the person update. The handler returns the id it was
 * given.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationPerson.Commands;
using Pelbefen.BusinessLogic.Services.Core;

namespace Pelbefen.BusinessLogic.CMDB.OrganizationPerson.CommandHandlers
{
    /// <summary>
    /// Obsługuje komendę usuwania persona.
    /// </summary>
    internal class DeleteOrganizationPersonCommandHandler : DeleteCommandHandler<DeleteOrganizationPersonCommand, Pelbefen.Domain.Entities.Organizations.OrganizationPerson>
    {
        public DeleteOrganizationPersonCommandHandler(
            DAOContext context,
            IMapper mapper)
            : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Pelbefen.Domain.Entities.Organizations.OrganizationPerson> GetCRUDDAORepository()
        {
            return _context.OrganizationPersonRepository;
        }

        public override async Task<ICommandResult> Handle(DeleteOrganizationPersonCommand request, CancellationToken cancellationToken)
        {
            // Pobierz osobę przed usunięciem - potrzebujemy ID osoby dla PersonRepositoryService
            Domain.Entities.Users.Person person = await _context.PersonDAORepository.GetForOrganizationPerson(request.Id);

            // Usuń rolę osoby
            await _context.OrganizationPersonRepository.RemoveAsync(request.Id);
            // Committing here means the recomputation below works on a state where the link is
            // already saved as removed. Unlike the create and update handlers, this handler does
            // not check the commit result and invokes no rules.
            await _context.CommitAsync();

            // Zaktualizuj denormalizowane pola OrganizationalStructureId i LocationStructureId na Person
            var personRepositoryService = new PersonRepositoryService(_context, person);
            await personRepositoryService.EditPersonOrganizationalStructures();
            await _context.CommitAsync();

            // The returned id is that of the removed link, not the person's.
            return new CommandResult(request.Id);
        }

    }
}
