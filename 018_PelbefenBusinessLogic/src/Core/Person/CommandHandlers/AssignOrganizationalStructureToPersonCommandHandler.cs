/*
 * Places a person in an organizational structure and then propagates the change. The structure is
 * loaded to learn its organization. The person's membership in that organization is moved to the
 * new structure, left alone if it already points there, or created if absent. Only when the first
 * CommitAsync returns non-zero do the follow-up steps run: the UpdatedPerson rules are invoked,
 * the person is reloaded, and PersonRepositoryService edits the person's structures. A second
 * commit saves that follow-up work.
 */
namespace Pelbefen.BusinessLogic.Core.Person.CommandHandlers
{
    using AutoMapper;
    using MediatR;
    using Pelbefen.BusinessLogic.Common.Commands;
    using Pelbefen.BusinessLogic.Common.Handlers;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.DataAccess.Core.Repositories.Common;
    using Pelbefen.Domain.Entities.Organizations;
    using Pelbefen.Domain.Entities.Users;
    using Pelbefen.Web.DTO.Common.Commands;
    using Pelbefen.Web.DTO.Core.Person.Commands;

    public class AssignOrganizationalStructureToPersonCommandHandler : UpdateCommandHandler<AssignOrganizationalStructureToPersonCommand, Person>
    {
        public AssignOrganizationalStructureToPersonCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider) : base(context, mapper, serviceProvider) {
        }

        protected override ICRUDDAORepository<Person> GetCRUDDAORepository()
        {
            return this._context.PersonDAORepository;
        }

        public override async Task<ICommandResult> Handle(AssignOrganizationalStructureToPersonCommand request, CancellationToken cancellationToken)
        {
            // The structure's OrganizationId decides which membership is touched, so this lookup
            // has to return a record.
            OrganizationalStructure organizationalStructure = (await this._context.OrganizationalStructuresRepository.GetAsync(request.OrganizationalStructureId)).Data.FirstOrDefault();

            // All of the person's memberships are read with a default DataQuery and then searched
            // in memory.
            var personOrganizations = (await this._context.OrganizationPersonRepository.GetAllForPersonAsync(request.Id, new Utilities.DataQueries.DataQuery())).Data;

            OrganizationPerson organizationPerson = personOrganizations.FirstOrDefault(x => x.OrganizationId == organizationalStructure.OrganizationId);

            // There are three cases. A membership in another structure is edited. A membership
            // already in the requested structure is left unchanged. No membership at all leads to
            // the new row below.
            if (organizationPerson != null && organizationPerson.OrganizationalStructureId != request.OrganizationalStructureId)
            {
                organizationPerson.OrganizationalStructureId = request.OrganizationalStructureId;
                await this._context.OrganizationPersonRepository.EditAsync(organizationPerson);
            }
            else if (organizationPerson == null)
            {
                // The new membership takes a fresh Guid, the context's DralaDexId, the structure's
                // organization and the person id.
                OrganizationPerson toBeSaved = new OrganizationPerson()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = _context.DralaDexId,
                    OrganizationId = organizationalStructure.OrganizationId,
                    PersonId = request.Id,
                    OrganizationalStructureId = request.OrganizationalStructureId
                };

                await this._context.OrganizationPersonRepository.AddAsync(toBeSaved);
            }

            // The follow-up work runs only when this commit returns a non-zero value.
            if (await this._context.CommitAsync() != 0)
            {
                // The rules receive a Person built here that carries only the Id, not a loaded
                // record.
                await new Pelbefen.BusinessLogic.Services.HelpDesk.Rules.RulesInvoker(Shared.EventType.UpdatedPerson, new Person() { Id = request.Id }, this._context, iss).Invoke();
                    
                var person = (await this._context.PersonDAORepository.GetAsync(request.Id)).Data.FirstOrDefault();
                Pelbefen.BusinessLogic.Services.Core.PersonRepositoryService repositoryService = new Pelbefen.BusinessLogic.Services.Core.PersonRepositoryService(this._context, person);
                await repositoryService.EditPersonOrganizationalStructures();
                // This saves whatever the repository service changed, and its return value is not
                // checked.
                await this._context.CommitAsync();
            }

            // The person id is returned whatever either commit returned.
            return new CommandResult(request.Id);
        }
    }
}
