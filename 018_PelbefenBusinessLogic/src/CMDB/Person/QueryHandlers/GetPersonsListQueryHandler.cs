/*
 * Answers person list queries by choosing one repository lookup from the query's filter fields.
 * The fields are checked in a fixed order, so the first filter that is set wins and the rest are
 * ignored. Most branches hand the whole request to a PersonDAORepository method and wrap its
 * result, while the issue branch first checks Read access on the issue. With no filter set,
 * persons are read under the caller's data access levels. Their dictionary and select attributes
 * then get display strings, and organization links are attached when the request asks for them.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Person.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.Person.QueryHandlers
{
    /// <summary>
    /// The group service supplies access levels for the unfiltered list, and the permission service
    /// guards the issue branch; context and mapper go to the base list handler.
    /// </summary>
    public class GetPersonsListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalService, DataPermissionService dataPermissionService) : GetListQueryHandler<GetPersonsListQuery, Domain.Entities.Users.Person>(context, mapper)
    {
        /// <inheritdoc />
        protected override IReadDAORepository<Domain.Entities.Users.Person> GetReadDAORepository()
        {
            return _context.PersonDAORepository;
        }

        /// <inheritdoc />
        public override async Task<ICommandResult> Handle(GetPersonsListQuery request, CancellationToken cancellationToken)
        {
            // Branch order matters: a request with both AssignedToDocumentId and AssignedToIssueId
            // set takes only this document branch, so the issue access check below is not reached.
            if (request.AssignedToDocumentId != null)
            {
                return new CommandResult(await _context.PersonDAORepository.GetAllAssociatedWithDocumentAsync(request.AssignedToDocumentId.Value, request));
            }
            else if (request.AssignedToIssueId != null)
            {
                // Returns Forbidden without reading any persons when the caller lacks Read access
                // to the issue.
                if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.AssignedToIssueId.Value, AccessLevel.Read))
                {
                    return new CommandResult(ResultStatus.Forbidden);
                }

                return new CommandResult(await _context.PersonDAORepository.GetAllAssociatedWithIssueAsync(request.AssignedToIssueId.Value, request.AssignedToIssueContextId, request));
            }
            else if (request.WithPermissionCode != null)
            {
                return new CommandResult(await _context.PersonDAORepository
                    .GetAllWithPermissionCode(request.WithPermissionCode.Value, request));
            }
            else if (request.NoMembersUserGroupId != null)
            {
                return new CommandResult(await _context.PersonDAORepository
                    .GetAllUserGroupNoMembers(request.NoMembersUserGroupId.Value, request));
            }
            else if (request.MembersUserGroupId != null)
            {
                return new CommandResult(await _context.PersonDAORepository
                    .GetAllUserGroupMembers(request.MembersUserGroupId.Value, request));
            }
            else if (request.MemberUserConditionalGroupIds?.Any() == true)
            {
                // Group rows are loaded with UserIdentity.Person included so that person ids can
                // be read. Rows without an identity or person are dropped and ids are
                // deduplicated, so a person in both groups A and B is requested once. An empty id
                // list is still passed to GetAsync.
                List<Guid> personIds = (await _context.UserConcreteGroupRepository.GetAllByUserConditionalGroupsAsync(request.MemberUserConditionalGroupIds, new DataQuery().AddWith("UserIdentity.Person")))
                    .Data
                    .Where(x => x.UserIdentity?.Person != null)
                    .Select(x => x.UserIdentity.Person.Id)
                    .Distinct()
                    .ToList();

                return new CommandResult(await _context.PersonDAORepository.GetAsync(personIds, request));
            }
            else if (request.IsAgent)
            {
                return new CommandResult(await _context.PersonDAORepository.GetAllAgents(request));
            }
            else if (request.Top != null)
            {
                return new CommandResult(await _context.PersonDAORepository
                        .GetAllTop(request.Top.Value, request));
            }
            else if (request.OrganizationId != null)
            {
                return new CommandResult(await _context.PersonDAORepository
                        .GetAllForOgranization(request.OrganizationId.Value, request));
            }
            else if (request.OrganizationalStructureIds?.Any() == true)
            {
                return new CommandResult(await _context.PersonDAORepository
                        .GetAllForOgranizationalStructures(request.OrganizationalStructureIds, request));
            }
            else if (request.ReporterOrganizationId != null)
            {
                return new CommandResult(await _context.PersonDAORepository
                        .GetAllForReporterOgranization(request.ReporterOrganizationId.Value, request));
            }
            else
            {
                // In the fallback with no filter, levels from the conditional group service
                // restrict which persons GetAllAsync returns.
                List<PersonDataAccessLevel> levels = await conditionalService.GetPersonDataAccessLevel();
                // This is read before the query, so organization links below are loaded only when
                // the request's With includes OrganizationPerson; a null With counts as not asked.
                var withOrganizationPersons = request.With?.Contains("OrganizationPerson") ?? false;
                var resultAll = await _context.PersonDAORepository
                    .GetAllAsync(request, levels);

                var persons = resultAll.Data;

                var query = new DataQuery();
                query.AddWith("Values");
                // All dictionary definitions and their Values are loaded once and then searched in
                // memory for every attribute below, instead of being queried per person.
                var dictribute = (await _context.DictionaryDefinitionRepository
                        .GetAllAsync(query))
                        .Data;

                foreach (var person in persons)
                {
                    person.MapDictionaryAttributes();
                    // A single dictionary value becomes the matching entry's Value; an unknown
                    // definition id or value id leaves StringValue null.
                    foreach (var attribute in person.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.DictionaryValue && x.DictionaryValueId.HasValue))
                    {
                        attribute.StringValue = dictribute.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values?.FirstOrDefault(y => y.Id == attribute.DictionaryValueId)?.Value;
                    }
                    // This loop runs after the one above, so for select-type dictionary attributes
                    // the joined text replaces the single value. The join keeps id order and drops
                    // ids missing from the catalog: ids [b, a] with catalog a=Red, b=Blue give
                    // "Blue,Red", and a null id list gives an empty string.
                    foreach (var attribute in person.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.DictionaryValue && (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.CheckBoxGroup || x.Attribute.ControlType == AttributeControlType.SingleSelect)))
                    {
                        var catalog = dictribute.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values ?? [];
                        attribute.StringValue = string.Join(",", (attribute.DictionaryValueIds ?? []).Join(catalog, id => id, val => val.Id, (id, val) => val.Value));
                    }
                    foreach (var attribute in person.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.String && (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.CheckBoxGroup || x.Attribute.ControlType == AttributeControlType.SingleSelect)))
                    {
                        // String select values are joined with commas, so [x, y] gives "x,y"; a
                        // null list gives an empty string.
                        attribute.StringValue = string.Join(",", attribute.StringValueList ?? []);
                    }
                }

                if (withOrganizationPersons)
                {
                    var rel_query = new DataQuery();
                    rel_query.AddWith("Organization");
                    rel_query.AddWith("OrganizationalStructure");
                    rel_query.AddWith("LocationStructure");
                    rel_query.AddWith("Manager");
                    // One query fetches links for all listed persons, including organization,
                    // structures and manager, rather than one query per person.
                    var rels = (await _context.OrganizationPersonRepository.GetAllForPersonsAsync(persons.Select(x => x.Id).ToList(), rel_query)).Data;
                    foreach (var person in persons)
                    {
                        // Each person gets only its own links; a person with none gets an empty
                        // list, not null.
                        person.OrganizationPerson = rels.Where(x => x.PersonId == person.Id).ToList();
                    }
                }
                // Returns the same result object whose Data persons were filled in above, keeping
                // whatever else GetAllAsync set on it.
                return new CommandResult(resultAll);
            }
        }
    }
}
