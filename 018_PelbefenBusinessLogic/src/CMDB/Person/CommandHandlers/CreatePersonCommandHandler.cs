/*
 * Creates a person from a create command and stages every related record on the shared context, so
 * one CommitAsync at the end saves them all together. The handler builds the entity with a new id
 * and trimmed names, then validates and maps attribute values. It then adds the person, its
 * contacts, an organization link, an optional person configuration item and an optional user
 * login. Only when the commit returns a nonzero result does it fire help-desk rules and add the
 * person to the issue-access queue. The new id is returned either way.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.Person.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationPerson;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.Person.CommandHandlers;
using ConfigurationItem = Pelbefen.Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem;

public class CreatePersonCommandHandler : CreateCommandHandler<CreatePersonCommand, Domain.Entities.Users.Person> {
    public CreatePersonCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider) : base(context, mapper, serviceProvider) { }

    protected override ICRUDDAORepository<Domain.Entities.Users.Person> GetCRUDDAORepository() {
        return _context.PersonDAORepository;
    }

    public override async Task<ICommandResult> Handle(CreatePersonCommand request, CancellationToken cancellationToken) {
        var personEntity = new Domain.Entities.Users.Person();
        // The id is set here, before anything is added, because the contacts, organization link,
        // configuration item and user login staged below all reference it.
        personEntity.Id = Guid.NewGuid();
        personEntity.DralaDexId = _context.DralaDexId;
        // Trim is called directly, so FirstName and LastName must be non-null.
        personEntity.FirstName = request.FirstName.Trim();
        personEntity.LastName = request.LastName.Trim();
        personEntity.Disabled = request.Disabled;
        AttributeService attributeService = new AttributeService(_context, MHModule.Structures, BusinessObjectType.Person);

        // Only the Structures/Person attribute set is validated. A non-empty error string ends the
        // handler with UnprocessableEntity before anything is added to the context.
        string validationErrors = await attributeService.Validate(personEntity, request.AttributeValueList);
        if (!string.IsNullOrEmpty(validationErrors))
            return new CommandResult(Utilities.ResultStatus.UnprocessableEntity, validationErrors);

        await attributeService.Map(personEntity, request.AttributeValueList);
        // VIP and employment start are seeded under HelpDesk and PersonEmployment, outside the set above.
        await new AttributeService(_context, MHModule.HelpDesk, BusinessObjectType.Person).Map(personEntity, request.AttributeValueList);
        await new AttributeService(_context, MHModule.Structures, BusinessObjectType.PersonEmployment).Map(personEntity, request.AttributeValueList);
        AttributeDefinition personLanguageAttribute = await _context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.PersonLanguage);
        // The application default language is set only when no request value carries the id of the
        // PersonLanguage system attribute definition.
        if (!request.AttributeValueList.Any(x => x.AttributeId == personLanguageAttribute.Id))
            personEntity.Language = await _context.Configuration.GetApplicationDefaultLanguageAsync();

        // This add and the ones below go through the same _context, which is committed once
        // further down.
        await new PersonRepositoryService(_context, personEntity).AddAsync();
        PersonRelationService personRelationService = new PersonRelationService(_context);
        // Contacts are related only when the entity holds a Contacts collection at this point, and
        // only their ids are passed on.
        if (personEntity.Contacts != null)
            await personRelationService.UpdateContacts(personEntity.Id, personEntity.Contacts.Select(x => x.Id).ToList());
        OrganizationPersonService organizationPersonService = new OrganizationPersonService(_context);
        // A bare OrganizationId produces a minimal link holding just the two ids. A full
        // OrganizationPerson takes precedence over it. For example, when both are sent, only
        // OrganizationPerson is used, and its PersonId is overwritten with the new person's id.
        if (request.OrganizationId != null && request.OrganizationPerson == null) {
            await organizationPersonService.AddAsync(new OrganizationPersonForManipulationDto() { PersonId = personEntity.Id, OrganizationId = request.OrganizationId});
        }
        else if (request.OrganizationPerson != null) {
            request.OrganizationPerson.PersonId = personEntity.Id;
            await organizationPersonService.AddAsync(request.OrganizationPerson);
        }
        if (request.AddNewConfigurationItemOfPersonType) {
            // The system Person CI type must exist, since .Value on a null id throws.
            Guid? personCITypeId = await _context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.Person);
            await new ConfigurationItemRepositoryService(_context, GetNewPersonConfigurationItem(personCITypeId!.Value, personEntity)).AddAsync();
        }
        if (request.UserLogin != null) {
            await new UserLoginService(_context).AddAsync(personEntity, request.UserLogin );
        }
        // The rules and queue step run only after a nonzero commit result. Each rule invoker
        // receives a new Person that carries only the id.
        if ((await _context.CommitAsync()) != 0) {
            await new Pelbefen.BusinessLogic.Services.HelpDesk.Rules.RulesInvoker(Pelbefen.Shared.EventType.AddedNewPerson, new Domain.Entities.Users.Person { Id = personEntity.Id }, _context, serviceProvider).Invoke();
            // Comparing HasValue to true also covers a null OrganizationPerson, in which case no
            // structure rule fires.
            if (request.OrganizationPerson?.OrganizationalStructureId.HasValue == true)
                await new Pelbefen.BusinessLogic.Services.HelpDesk.Rules.RulesInvoker(Pelbefen.Shared.EventType.AssignedOrganizationalStructureToPerson, new Domain.Entities.Users.Person { Id = personEntity.Id }, _context, serviceProvider).Invoke();
            if (request.OrganizationPerson?.LocationStructureId.HasValue == true)
                await new Pelbefen.BusinessLogic.Services.HelpDesk.Rules.RulesInvoker(Pelbefen.Shared.EventType.AssignedLocationStructureToPerson, new Domain.Entities.Users.Person { Id = personEntity.Id }, _context, serviceProvider).Invoke();
            await new Pelbefen.BusinessLogic.HelpDesk.Services.IssueUserAccessService(_context).AddUserToQueue(personEntity.Id);
        }
        // The id is returned even when the commit reports zero.
        return new CommandResult(personEntity.Id);
    }

    /// <summary>
    /// FullName, DisplayValue and Disabled are read from the person after attribute mapping, so the
    /// item mirrors the mapped values.
    /// </summary>
    private ConfigurationItem GetNewPersonConfigurationItem(Guid personCITypeId, Domain.Entities.Users.Person p) {
        return new ConfigurationItem {
            CITypeId = personCITypeId,
            Name = p.FullName,
            PersonId = p.Id,
            DisplayValue = p.DisplayValue,
            Disabled = p.Disabled
        };
    }
}
