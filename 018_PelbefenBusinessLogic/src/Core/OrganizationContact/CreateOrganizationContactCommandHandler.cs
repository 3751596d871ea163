/*
 * Creates a new contact from submitted attribute values and links it to an organization in a
 * single commit. A Contact is built with a fresh id and the context's DralaDexId. Its attributes
 * are filled from the definitions held by the attribute definition repository. A ContactRelation
 * then points the organization at the new contact. The new contact's id is returned.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.OrganizationContact.Commands;

namespace Pelbefen.BusinessLogic.Core.OrganizationContact
{
    using Pelbefen.Domain.Entities.Core;
    public class CreateOrganizationContactCommandHandler : CreateCommandHandler<CreateOrganizationContactCommand, ContactRelation>
    {
        public CreateOrganizationContactCommandHandler(DAOContext context, AutoMapper.IMapper mapper) : base(context, mapper) { }

        protected override ICRUDDAORepository<ContactRelation> GetCRUDDAORepository()
        {
            return _context.ContactRelationRepository;
        }

        public override async Task<ICommandResult> Handle(CreateOrganizationContactCommand request, CancellationToken cancellationToken)
        {
            var contact = new Contact
            {
                Id = Guid.NewGuid(),
                DralaDexId = _context.DralaDexId
            };
            // Attributes have to be applied before the contact is added, so that they are part of
            // what gets saved.
            await MapAttributes(contact, request.Contact.AttributeValues);

            // The relation reuses contact.Id, so the contact must be built first. The relation's
            // CreatedDate is local server time.
            var organizationContact = new ContactRelation
            {
                Id = Guid.NewGuid(),
                OrganizationId = request.OrganizationId,
                ContactId = contact.Id,
                DralaDexId = _context.DralaDexId,
                CreatedDate = DateTime.Now
            };

            // The contact and the relation are staged in this order and saved together by the one
            // commit that follows. If the commit fails, neither is stored.
            await _context.ContactRepository.AddAsync(contact);
            await GetCRUDDAORepository().AddAsync(organizationContact);
            await _context.CommitAsync();

            return new CommandResult(contact.Id);
        }

        private async Task MapAttributes(Contact contact, List<AttributeValueForManipulationDto> attributeValues)
        {
            // All definitions are loaded once with these fixed arguments and then searched in
            // memory for each submitted value.
            var attributeDefinitions = (await _context.AttributeDefinitionDAORepository.GetAllAsync(2, 12, new DataQuery())).Data;

            foreach (var attr in attributeValues)
            {
                var attributeDefination = attributeDefinitions.Where(x => x.Id == attr.AttributeId).FirstOrDefault();
                // A value whose AttributeId matches no loaded definition is skipped silently
                // rather than reported. With an empty list, no attributes are set.
                if (attributeDefination != null)
                {
                    contact.UpdateAttributeValue(attributeDefination, attr);
                }
            }
        }
    }
}
