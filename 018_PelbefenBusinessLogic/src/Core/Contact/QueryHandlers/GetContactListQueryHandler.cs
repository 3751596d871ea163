/*
 * Returns contacts filtered by the caller's contact access levels, choosing one repository query
 * by the first filter the request sets: person, organizations, issue, no person, no organization,
 * and otherwise all contacts. The filtered branches return the repository result directly. Only
 * the unfiltered path turns dictionary and multi-value attributes into display strings and
 * converts contacts to ContactDto. Organization expansion is removed from the request's includes
 * and handled here, after mapping.
 */
using Pelbefen.Shared;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Contact;
using Pelbefen.Web.DTO.Core.Contact.Queries;
using Pelbefen.Web.DTO.Core.Organization;

namespace Pelbefen.BusinessLogic.Core.Contact.QueryHandlers
{
    public class GetContactListQueryHandler : GetListQueryHandler<GetContactListQuery, Domain.Entities.Core.Contact>
    {
        /// <summary>
        /// Supplies the contact access levels that every repository call below receives.
        /// </summary>
        private readonly UserConditionalGroupService conditionalGroupService;
        private readonly DataPermissionService dataPermissionService;

        public GetContactListQueryHandler(DAOContext context, IMapper mapper, 
            UserConditionalGroupService conditionalGroupService, DataPermissionService dataPermissionService)
            : base(context, mapper)
        {
            this.conditionalGroupService = conditionalGroupService;
            this.dataPermissionService = dataPermissionService;
        }
        protected override IReadDAORepository<Domain.Entities.Core.Contact> GetReadDAORepository()
        {
            return _context.ContactRepository;
        }

        public override async Task<ICommandResult> Handle(GetContactListQuery request, CancellationToken cancellationToken)
        {
            // Removing "Organizations" from request.With keeps the repository from seeing that
            // include. The flag is true only when With exists and held that entry, and a null With
            // gives false. Because this runs before the branches, the removal also affects the
            // filtered queries, even though only the unfiltered path reads the flag.
            bool withOrganizations = request.With?.Remove("Organizations") == true;

            // Get assigned access levels
            List<ContactDataAccessLevel> accessLevels = await this.conditionalGroupService.GetContactDataAccessLevel();

            // Get List of Contacts
            if (request.PersonId.HasValue)
            {
                // Branch order sets precedence: a request with both PersonId and OrganizationIds
                // is answered by the person query alone, and the later filters are ignored.
                return new CommandResult(await _context.ContactRepository.GetAllForPersonAsync(request.PersonId.Value, request, accessLevels));
            }
            // An empty OrganizationIds list counts as absent, so the request falls through to the
            // next filter.
            if (request.OrganizationIds != null && request.OrganizationIds.Count > 0)
            {
                return new CommandResult(await _context.ContactRepository.GetAllForOrganizations(request.OrganizationIds, request, accessLevels));
            }
            if (request.AssignedToIssueId.HasValue)
            {
                // Read access to the issue is required before its contacts are listed; without it
                // the handler returns Forbidden and no contacts.
                if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.AssignedToIssueId.Value, AccessLevel.Read))
                {
                    return new CommandResult(Utilities.ResultStatus.Forbidden);
                }
                return new CommandResult(await _context.ContactRepository.GetAllAssociatedWithIssue(request.AssignedToIssueId.Value, request, accessLevels));
            }
            if (request.NotAssignedToAnyPerson)
            {
                return new CommandResult(await _context.ContactRepository.GetAllNotAssignedToAnyPerson(request, accessLevels));
            }
            if (request.NotAssignedToAnyOrganization)
            {
                return new CommandResult(await _context.ContactRepository.GetAllNotAssignedToAnyOrganization(request, accessLevels));
            }

            var result = await _context.ContactRepository.GetAllAsync(request, accessLevels);

            DataQuery query = new DataQuery().AddWith("Values");
            // Loads every dictionary definition with its Values include once per request, so the
            // loops can turn value ids into text without further queries.
            List<DictionaryDefinition> definitions = _context.DictionaryDefinitionRepository.GetAllAsync(query).Result.Data;

            // Mapping for output
            foreach (var contact in result.Data)
            {
                contact.MapDictionaryAttributes();

                // For a single dictionary value, StringValue becomes the matching value's text, or
                // null when either the definition or the value id is not found.
                foreach (var attribute in contact.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.DictionaryValue && x.DictionaryValueId != null))
                {
                    attribute.StringValue = definitions.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values.FirstOrDefault(y => y.Id == attribute.DictionaryValueId)?.Value;
                }
                // - handle dictionary multiple
                foreach (var attribute in contact.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.DictionaryValue && (x.Attribute.ControlType == AttributeControlType.CheckBoxGroup || x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.RadioButtonGroup)))
                {
                    // A dictionary attribute with one of these four controls overwrites any
                    // StringValue set by the previous loop. Ids keep their stored order and
                    // unknown ids are dropped: ids [A, C] against values A "Red", B "Blue" give
                    // "Red". A missing definition gives an empty string.
                    var values = definitions.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values;
                    attribute.StringValue = values == null ? string.Empty : string.Join(",", (attribute.DictionaryValueIds ?? new List<Guid>())
                        .Join(values, id => id, val => val.Id, (id, val) => val.Value));
                }
                // - handle string multiple
                foreach (var attribute in contact.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.String && (x.Attribute.ControlType == AttributeControlType.CheckBoxGroup || x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.SingleSelect || x.Attribute.ControlType == AttributeControlType.RadioButtonGroup)))
                {
                    // A null list gives an empty string; ["x", "y"] gives "x,y".
                    attribute.StringValue = string.Join(",", (attribute.StringValueList ?? new List<string>()));
                }
            }

            // Each contact is mapped only after its attributes were resolved above, so the mapper
            // sees the display StringValues.
            return new CommandResult(await result.ConvertAsync<ContactDto>(async x =>
            {
                var dto = mapper.Map<ContactDto>(x);

                if (withOrganizations)
                {
                    var orgIds = x.ContactRelation.Where(a => a.OrganizationId != null).Select(e => e.OrganizationId!.Value).ToList();
                    // Contacts with no organization relations skip the lookup and keep
                    // Organizations as the mapper set it; the others each run their own
                    // organization query.
                    if (orgIds.Any())
                    {
                        var organizations = (await _context.OrganizationsRepository.GetAsync(orgIds)).Data;
                        dto.Organizations = mapper.Map<List<OrganizationDto>>(organizations);
                    }
                }

                return dto;
            }));
        }
    }
}
