/*
 * Updates an existing person: it loads the person with attribute values and deputy managers, sets
 * the trimmed names and the disabled flag, then validates and maps attribute values from three
 * module and object-type sets. It rewrites contact, login and organization relations, saves
 * through PersonRepositoryService and commits. Whether the disabled flag changes is read first and
 * later decides which follow-up steps run. A commit that wrote rows leads to a rebuilt login
 * string and the update rules. The steps after that cover deactivation rules, cascading the flag
 * to configuration items, a session-change notice and queueing for issue access.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Person.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.Person.CommandHandlers
{
    internal class UpdatePersonCommandHandler : UpdateCommandHandler<UpdatePersonCommand, Domain.Entities.Users.Person>
    {
        private readonly IItemChangeHubService itemChangeHubService;

        public UpdatePersonCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider, IItemChangeHubService itemChangeHubService)
            : base(context, mapper, serviceProvider)
        {
            this.itemChangeHubService = itemChangeHubService;
        }

        protected override ICRUDDAORepository<Domain.Entities.Users.Person> GetCRUDDAORepository()
        {
            return _context.PersonDAORepository;
        }

        public override async Task<ICommandResult> Handle(UpdatePersonCommand request, CancellationToken cancellationToken)
        {
            // Read before anything in this request is changed or saved; the result gates the
            // deactivation rules and the cascade to configuration items below.
            bool changeDisabled = await _context.PersonDAORepository.PersonChangeDisabled(request.Id, request.Disabled);

            // Only the first returned row is used; the includes load each attribute value with its
            // definition for validation and mapping.
            var e = await GetCRUDDAORepository().GetAsync(request.Id, new DataQuery().AddWith("AttributeValues.Attribute").AddWith("DeputyManagers"));
            var person = e.Data.FirstOrDefault();
            if (person == null)
            {
                return new CommandResult(ResultStatus.NotFound, "Person not found.");
            }
            // The request must carry non-null names, since Trim on null throws.
            person.FirstName = request.FirstName.Trim();
            person.LastName = request.LastName.Trim();
            person.Disabled = request.Disabled;

            // Attribute Value persist
            AttributeService attributeService = new AttributeService(_context, MHModule.Structures, BusinessObjectType.Person);
            // A non-empty message ends the request with UnprocessableEntity before any commit, so
            // the name and flag changes above are not saved.
            string validationResult = await attributeService.Validate(person, request.AttributeValueList);
            if (!string.IsNullOrEmpty(validationResult))
            {
                return new CommandResult(ResultStatus.UnprocessableEntity, validationResult);
            }

            // Map/Update Users attribute value
            await attributeService.Map(person, request.AttributeValueList);
            // VIP and employment start are seeded under HelpDesk and PersonEmployment, outside the set above.
            await new AttributeService(_context, MHModule.HelpDesk, BusinessObjectType.Person).Map(person, request.AttributeValueList);
            await new AttributeService(_context, MHModule.Structures, BusinessObjectType.PersonEmployment).Map(person, request.AttributeValueList);

            PersonRelationService relationService = new PersonRelationService(_context);

            //However, If We use AutoMapper with HubProject Model, You have to handle relations manually, that in this case, AutoMapper will not assign them for you.
            //Map Person Contact
            if (person.Contacts != null)
            {
                await relationService.UpdateContacts(person.Id, person.Contacts.Select(x => x.Id).ToList());
            }

            //Map Person Logins
            Guid? userLoginAttributeId = await _context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.PersonUserLogin);
            // Logins are rewritten only when the person has current logins and the request carries
            // a value for the system login attribute; the same flag later decides whether the
            // login string is rebuilt.
            bool isUserLoginUpdated = person.CurrentUserLogins != null && request.AttributeValueList.Any(a => a.AttributeId == userLoginAttributeId);
            if (isUserLoginUpdated)
            {
                await relationService.UpdateUserLogins(person, person.CurrentUserLogins);
            }

            //Map Person organization
            Guid? opAttributeId = await _context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.PersonOrganizationPerson);
            // Same rule as for logins: organization links change only when the request includes
            // the system organization attribute.
            if (person.OrganizationPerson != null && request.AttributeValueList.Any(a => a.AttributeId == opAttributeId))
            {
                await relationService.UpdateOrganizationPerson(person, person.OrganizationPerson.Select(x => x.Id).ToList());
            }

            PersonRepositoryService personService = 
                      new PersonRepositoryService(_context, person);
            await personService.EditAsync();

            var changesSaved = await _context.CommitAsync();
            // An update that writes no rows skips the login string rebuild and the update rules,
            // while the disabled-flag steps and queueing below still run.
            if (changesSaved > 0)
            {
                if (isUserLoginUpdated)
                {
                    List<string> userLoginsWithDomains = await _context.UserLoginRepository.GetAllPersonLoginsWithDomain(person.Id);
                    // Rebuilt after the first commit from the stored logins with domains, joined
                    // by one comma with no spaces; it needs its own EditAsync and CommitAsync to
                    // be saved.
                    person.UserLogins = String.Join(",", userLoginsWithDomains);

                    await new PersonRepositoryService(_context, person).EditAsync();
                    await _context.CommitAsync();
                }

                // Invoke Rules
                // Following CI related rules covers scenario when Person changes organization, wherea CI required to change the organization based consering its data access levels
                await new RulesInvoker(EventType.UpdatedPerson, new Domain.Entities.Users.Person { Id = person.Id }, _context, iss).Invoke();
            }

            // Runs only when the flag changes and the new value is disabled; re-enabling skips it.
            if (changeDisabled && request.Disabled)
            {
                await new RulesInvoker(EventType.DeactivatePerson, new Domain.Entities.Users.Person { Id = person.Id }, _context, iss).Invoke();
            }

            // Runs for a change in either direction, so configuration items follow the person when
            // disabled and when re-enabled.
            if (changeDisabled)
            {
                //Cascading update of disabled
                await _context.ConfigurationItemRepository.EditCIPersonDisabled(request.Id, request.Disabled);
            }

            if (request.Disabled)
            {
                // Sent whenever the command disables the person, whether or not the flag changed.
                await itemChangeHubService.UserSessionChanged(request.Id);
            }

            // Every request that gets this far queues the person, even when no rows were written.
            await new IssueUserAccessService(_context).AddUserToQueue(request.Id);

            return new CommandResult(person.Id);
        }
    }
}
