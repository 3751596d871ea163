/*
 * Creates a link between a person and an organization, fills in its attribute values through the
 * CMDB attribute service, saves it, and then runs follow-up work. The handler checks the record's
 * structure ids only when the first commit reports saved changes, and fires a rule event for each
 * structure id that is set. After that, the person is reloaded, its structure fields are
 * recomputed by PersonRepositoryService, and a second commit saves them. The result carries the Id
 * the handler generated itself.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationPerson.Commands;
using System.Runtime.Intrinsics.Arm;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.OrganizationPerson.CommandHandlers
{
    /// <summary>
    /// Obsługuje komendę utworzenia persona.
    /// </summary>
    public class CreateOrganizationPersonCommandHandler : CreateCommandHandler<CreateOrganizationPersonCommand, Pelbefen.Domain.Entities.Organizations.OrganizationPerson>
    {
        public CreateOrganizationPersonCommandHandler(
            DAOContext context,
            IMapper mapper,
             IServiceProvider serviceProvider)
            : base(context, mapper, serviceProvider)
        {

        }

        protected override ICRUDDAORepository<Pelbefen.Domain.Entities.Organizations.OrganizationPerson> GetCRUDDAORepository()
        {
            return _context.OrganizationPersonRepository;
        }

        public override async Task<ICommandResult> Handle(CreateOrganizationPersonCommand request, CancellationToken cancellationToken)
        {
            // The Id is generated here so it can be returned without reloading. DralaDexId
            // comes from the current context.
            Pelbefen.Domain.Entities.Organizations.OrganizationPerson dao = new Pelbefen.Domain.Entities.Organizations.OrganizationPerson()
            {
                Id = Guid.NewGuid(),
                DralaDexId = _context.DralaDexId,
                OrganizationId = request.OrganizationId,
                PersonId = request.PersonId,
            };

            // Zapisuje wartości atrybutów specyficzne dla modułu CMDB dla PRACOWNIKA W FIRMIE - Pelbefen.Domain.Enums.CMDB.Person;
            var attributeService = new BusinessLogic.Services.CMDB.AttributeService(_context, Pelbefen.Shared.Common.MHModule.CMDB, Shared.Common.BusinessObjectType.OrganizationPerson);
            // Map runs before AddAsync, so whatever it writes onto dao is part of the insert and
            // is what the structure checks below read.
            await attributeService.Map(dao, request.AttributeValues);
            await GetCRUDDAORepository().AddAsync(dao);
            // If the commit returns zero, both rule invocations are skipped, but the person
            // refresh further down still runs.
            if (await _context.CommitAsync() != 0)
            {
                if (dao.OrganizationalStructureId != null)
                {
                    // The rules receive a Person that holds only the Id, not a loaded entity. Each
                    // non-null structure id fires its own event, so a record with both set fires
                    // two.
                    var rulesInvoker = new RulesInvoker(Shared.EventType.AssignedOrganizationalStructureToPerson, new Domain.Entities.Users.Person { Id = request.PersonId }, _context, serviceProvider);
                    await rulesInvoker.Invoke();
                }
                if (dao.LocationStructureId != null)
                {
                    var rulesInvoker = new RulesInvoker(Shared.EventType.AssignedLocationStructureToPerson, new Domain.Entities.Users.Person { Id = request.PersonId }, _context, serviceProvider);
                    await rulesInvoker.Invoke();
                }
            }

            // This reload runs whether or not the first commit saved anything. FirstOrDefault
            // yields null when no person matches request.PersonId, and that value goes straight
            // into the service below.
            var person = (await _context.PersonDAORepository.GetAsync(request.PersonId)).Data.FirstOrDefault();
            var personRepositoryService = new BusinessLogic.Services.Core.PersonRepositoryService(_context, person);
            await personRepositoryService.EditPersonOrganizationalStructures();
            // This second commit saves what EditPersonOrganizationalStructures changed on the
            // person.
            await _context.CommitAsync();

            return new CommandResult(dao.Id);
        }
    }
}
