/*
 * Creates a new contact from submitted attribute values and links it to a person in one commit.
 * The contact gets a fresh id and the context's DralaDexId, and its attributes are filled from the
 * matching attribute definitions. A ContactRelation then ties that id to the person. Both rows are
 * added before a single commit, after which the added-contact rules run if rows were written, and
 * the new contact's id is returned.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.PersonContact.Commands;

namespace Pelbefen.BusinessLogic.Core.PersonContact
{
    using Pelbefen.Domain.Entities.Users;
    public class CreatePersonContactCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider) : CreateCommandHandler<CreatePersonContactCommand, ContactRelation>(context, mapper, serviceProvider)
    {
        protected override ICRUDDAORepository<ContactRelation> GetCRUDDAORepository()
        {
            return _context.ContactRelationRepository;
        }

        public override async Task<ICommandResult> Handle(CreatePersonContactCommand request, CancellationToken cancellationToken)
        {
            var contact = new Domain.Entities.Core.Contact()
            {
                Id = Guid.NewGuid(),
                DralaDexId = _context.DralaDexId,
            };

            // Attributes are mapped before the contact is added, so the values are part of the
            // entity handed to the repository.
            await MapAttributes(contact, request.Contact.AttributeValues);

            // ContactId can be set before anything is saved only because the contact's id was
            // generated in code above.
            var personContact = new ContactRelation()
            {
                Id = Guid.NewGuid(),
                PersonId = request.PersonId,
                ContactId = contact.Id,
                DralaDexId = _context.DralaDexId,
                CreatedDate = DateTime.Now
            };

            await _context.ContactRepository.AddAsync(contact);
            await GetCRUDDAORepository().AddAsync(personContact);

            // The rules run only when the shared commit reports written rows.
            if (await _context.CommitAsync() > 0)
            {
                var rule = new RulesInvoker(EventType.AddedNewContactToPerson, new Person() { Id = request.PersonId }, _context, serviceProvider);
                await rule.Invoke();
            }

            return new CommandResult(contact.Id);
        }

        private async Task MapAttributes(Domain.Entities.Core.Contact contact, List<AttributeValueForManipulationDto> attributeValues)
        {
            // Definitions are loaded once with the fixed arguments 2 and 12 and then matched in
            // memory for every submitted value.
            var attributeDefinitions = (await _context.AttributeDefinitionDAORepository.GetAllAsync(2, 12, new DataQuery())).Data;
            foreach (var v in attributeValues)
            {
                // A value whose AttributeId matches no loaded definition is skipped silently. If
                // one attribute appears twice, UpdateAttributeValue is called for each occurrence
                // in order.
                var attr = attributeDefinitions.Where(x => x.Id == v.AttributeId).FirstOrDefault();
                if (attr != null)
                {
                    contact.UpdateAttributeValue(attr, v);
                }
            }
        }
    }
}
