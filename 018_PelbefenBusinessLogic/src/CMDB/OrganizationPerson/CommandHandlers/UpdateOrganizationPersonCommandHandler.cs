/*
 * Updates a person's organization link from the command's attribute values and reacts to structure
 * changes. The stored record is loaded, and its two structure ids are captured before the
 * attribute service maps the new values onto the same instance. The before and after ids are then
 * compared. After a commit that reports changes, a rule event fires for each structure id that
 * actually changed, and then the person's structure fields are recomputed and committed
 * separately.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationPerson.Commands;
using System.Threading;
using Pelbefen.BusinessLogic.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.OrganizationPerson.CommandHandlers
{
    /// <summary>
    /// Obsługuje komendę aktualizacji osoby w organizacji.
    /// </summary>
    internal class UpdateOrganizationPersonCommandHandler : UpdateCommandHandler<UpdateOrganizationPersonCommand, Pelbefen.Domain.Entities.Organizations.OrganizationPerson>
    {
        public UpdateOrganizationPersonCommandHandler(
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

        public override async Task<ICommandResult> Handle(UpdateOrganizationPersonCommand request, CancellationToken cancellationToken)
        {
            // Pobierz rekord PRZED zmianami, żeby mieć starą wartość do porównania
            var res = await GetCRUDDAORepository().GetAsync(request.Id);
            // The record is expected to exist, because dao is dereferenced right away on the
            // following lines.
            var dao = res.Data.FirstOrDefault();

            // Zapamiętaj stare wartości przed modyfikacją - potrzebne do wykrycia zmiany
            var oldLocationStructureId = dao.LocationStructureId;
            var oldOrganizationalStructureId = dao.OrganizationalStructureId;

            // Zapisuje wartości atrybutów specyficzne dla modułu CMDB dla PRACOWNIKA W FIRMIE - Pelbefen.Domain.Enums.CMDB.Person;
            var attributeService = new BusinessLogic.Services.CMDB.AttributeService(_context, Pelbefen.Shared.Common.MHModule.CMDB, Shared.Common.BusinessObjectType.OrganizationPerson);
            // Map changes dao in place, so the comparisons below set its new values against the
            // ones captured above.
            await attributeService.Map(dao, request.AttributeValues);

            // Sprawdź czy nowe wartości różnią się od starych
            bool organizationalStructureChanged = dao.OrganizationalStructureId != oldOrganizationalStructureId;
            // Nullable != counts null to value, value to null, and one id to another as changes.
            // For example, an old null and a new null give false, so no location event fires.
            bool locationStructureChanged = dao.LocationStructureId != oldLocationStructureId;

            await GetCRUDDAORepository().EditAsync(dao);
            // A commit returning zero skips both events even when the flags are true, and the
            // person refresh below still runs.
            if (await _context.CommitAsync() != 0)
            {
                // Zdarzenie tylko jeśli wartość faktycznie się zmieniła
                if (organizationalStructureChanged)
                {
                    // The Person handed to the rules carries only request.PersonId, which is taken
                    // from the command, not from the loaded record.
                    var rulesInvoker = new RulesInvoker(Shared.EventType.AssignedOrganizationalStructureToPerson, new Domain.Entities.Users.Person { Id = request.PersonId }, _context, iss);
                    await rulesInvoker.Invoke();
                }
                if (locationStructureChanged)
                {
                    var rulesInvoker = new RulesInvoker(Shared.EventType.AssignedLocationStructureToPerson, new Domain.Entities.Users.Person { Id = request.PersonId }, _context, iss);
                    await rulesInvoker.Invoke();
                }
            }

            // As in the create handler, the person is reloaded and its structure fields are
            // recomputed whether or not the first commit saved anything.
            var person = (await _context.PersonDAORepository.GetAsync(request.PersonId)).Data.FirstOrDefault();
            var personRepositoryService = new BusinessLogic.Services.Core.PersonRepositoryService(_context, person);
            await personRepositoryService.EditPersonOrganizationalStructures();
            await _context.CommitAsync();

            return new CommandResult(dao.Id);
        }
    }
}
