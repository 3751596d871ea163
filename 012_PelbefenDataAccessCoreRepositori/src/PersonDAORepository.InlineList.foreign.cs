using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.UserSettings;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.UIConfiguration;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.Person.Queries;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class PersonDAORepository : CRUDDAORepository<Person, PersonEF>
{
    /// <summary>
    /// Returns one page of people for the grid plus the total count. Optional parts are loaded only
    /// when requested through With or when their grid column is visible.
    /// </summary>
    public async Task<DataAccessResult<PersonGridInlineDto>> ListFilteredInline(GetPersonGridInlineListQuery dataQuery, List<AccessLevel> accessLevels)
    {
        // Each Remove both reads a flag and takes that name out of With. The names left in With
        // are later passed to ApplyIncludes for the total count, so these names are never treated
        // as includes there. If With is null, every flag is false.
        var withDomainController = dataQuery.With?.Remove("DomainController") == true;
        var withOrganizations = dataQuery.With?.Remove("Organizations") == true;
        var withJobTitles = dataQuery.With?.Remove("JobTitles") == true;
        var withDepartments = dataQuery.With?.Remove("Departments") == true;
        var withLocations = dataQuery.With?.Remove("Locations") == true;
        var withCompanies = dataQuery.With?.Remove("Companies") == true;
        var withOrgStructures = dataQuery.With?.Remove("OrgStructures") == true;
        var withLocStructures = dataQuery.With?.Remove("LocStructures") == true;
        var withManagers = dataQuery.With?.Remove("Managers") == true;
        var withCostCenters = dataQuery.With?.Remove("CostCenters") == true;
        var withDeputyManagers = dataQuery.With?.Remove("DeputyManagers.Deputy") == true;
        var withManagerGroups = dataQuery.With?.Remove("ManagerGroups") == true;


        var query = await CreateBaseQueryForGetAll(dataQuery, accessLevels);


        var viewDefinitionId = dataQuery.ViewDefinitionId;
        var contactStationaryPhoneFormattedColumnVisible = false;
        var contactMobilePhoneFormattedColumnVisible = false;
        var contactEmailAddressFormattedColumnVisible = false;
        bool IsUserLoginColumnVisible = false;
        var isJiraUserColumnVisibility = false;
        // Without a view definition, all column flags stay false, so contacts, login states and
        // IsJiraUser are never filled in.
        if (viewDefinitionId.HasValue)
        {
            // Only the first matching settings row is used. It may come from the person grid, any
            // selection grid key or the organisation persons grid.
            var gridSettings = await _context.UIConfiguration
                .Where(x => x.UIViewDefinitionId == viewDefinitionId && (x.Key == HorizonGridKey.GridPersons || x.Key.StartsWith(HorizonGridKey.GridSelection) || x.Key == HorizonGridKey.GridOrganizationPersons))
                .Select(x => x.Value)
                .FirstOrDefaultAsync();

            GridSettings? gridSettingsDto = null;

            if (!string.IsNullOrEmpty(gridSettings))
            {
                gridSettingsDto = JsonConvert.DeserializeObject<GridSettings>(gridSettings);
            }

            contactStationaryPhoneFormattedColumnVisible = GridColumnIsVisible(gridSettingsDto, nameof(PersonGridInlineDto.ContactStationaryPhoneFormatted));
            contactMobilePhoneFormattedColumnVisible = GridColumnIsVisible(gridSettingsDto, nameof(PersonGridInlineDto.ContactMobilePhoneFormatted));
            contactEmailAddressFormattedColumnVisible = GridColumnIsVisible(gridSettingsDto, nameof(PersonGridInlineDto.ContactEmailAddressFormatted));
            IsUserLoginColumnVisible = GridColumnIsVisible(gridSettingsDto, nameof(PersonEF.UserLogins));
            isJiraUserColumnVisibility = GridColumnIsVisible(gridSettingsDto, nameof(PersonGridInlineDto.IsJiraUser));
        }

        // Disabled people are hidden unless IncludeDisabled is set.
        if (!dataQuery.IncludeDisabled)
        {
            query = query.Where(x => !x.Disabled);
        }

        if (dataQuery.ReporterOrganizationId != null)
        {
            query = query.Where(x => x.OrganizationPerson.Any(op => op.OrganizationId == dataQuery.ReporterOrganizationId.Value));
        }

        // When both organisation ids are given, a person must belong to both.
        if (dataQuery.OrganizationId != null)
        {
            query = query.Where(x => x.OrganizationPerson.Any(op => op.OrganizationId == dataQuery.OrganizationId.Value));
        }

        // Paging is applied here. The projection and the follow-up queries work only on the
        // current page.
        var pagedQuery = query.ApplyDataQuery(dataQuery);


        var viewQuery = pagedQuery
            .Select(x => new PersonGridInlineDto
            {
                Id = x.Id,
                FirstName = x.FirstName,
                LastName = x.LastName,
                FullName = x.FullName,
                DisplayName = x.DisplayName,
                DisplayValue = x.DisplayValue,
                IdentificationNumber = x.IdentificationNumber,
                NationalIdNumber = x.NationalIdNumber,
                DomainControllerId = withDomainController ? (Guid?)x.DomainController.Id : null,
                DomainControllerName = withDomainController ? x.DomainController.Name : string.Empty,
                Language = x.Language,
                PhotoFileResourceId = x.PhotoFileResourceId,
                Disabled = x.Disabled,
                EmploymentEnd = x.EmploymentEnd,
                EmploymentStart = x.EmploymentStart,
                OrganizationsNamesFormatted = withOrganizations ? string.Join("\r\n", x.OrganizationPerson.Select(x => x.Organization.Name)) : string.Empty,
                OrganizationsJobTitlesFormatted = withJobTitles ? string.Join("\r\n", x.OrganizationPerson.Select(x => x.JobTitle)) : string.Empty,
                OrganizationsDepartmentsFormatted = withDepartments ? string.Join("\r\n", x.OrganizationPerson.Select(x => x.Department)) : string.Empty,
                OrganizationsLocationsFormatted = withLocations ? string.Join("\r\n", x.OrganizationPerson.Select(x => x.Location)) : string.Empty,
                OrganizationsCompaniesFormatted = withCompanies ? string.Join("\r\n", x.OrganizationPerson.Select(x => x.Company)) : string.Empty,
                OrganizationsOrgStructureNamesFormatted = withOrgStructures ? string.Join("\r\n", x.OrganizationPerson.Select(x => x.OrganizationalStructure.Name)) : string.Empty,
                OrganizationsOrgStructureFullPathNamesFormatted = withOrgStructures ? string.Join("\r\n", x.OrganizationPerson.Select(x => x.OrganizationalStructure.FullPathName)) : string.Empty,
                OrganizationsLocStructureNamesFormatted = withLocStructures ? string.Join("\r\n", x.OrganizationPerson.Select(x => x.LocationStructure.Name)) : string.Empty,
                OrganizationsLocStructureFullPathNamesFormatted = withLocStructures ? string.Join("\r\n", x.OrganizationPerson.Select(x => x.LocationStructure.FullPathName)) : string.Empty,
                OrganizationsManagerNamesFormatted = withManagers ? string.Join("\r\n", x.OrganizationPerson.Select(x => x.Manager.FullName)) : string.Empty,
                OrganizationsCostCentersFormatted = withCostCenters ? string.Join("\r\n", x.OrganizationPerson.Select(x => x.CostCenter)) : string.Empty,
                DeputyManagersFormatted = withDeputyManagers ? string.Join("\r\n", x.DeputyManagers.Select(x => x.Deputy.FullName)) : string.Empty,
                UserLogins = x.UserLogins,
                IsAgentServiceDesk = x.IsAgentServiceDesk,
                IsAgentManagement = x.IsAgentManagement,
                BusinessApprover = x.BusinessApprover,
                LastLoginDate = x.LastLoginDate,
                Notes = x.Notes,
                IsVIP = x.IsVIP,
                ContactStationaryPhoneFormatted = contactStationaryPhoneFormattedColumnVisible ? (x.ContactRelation != null ? string.Join(", ", x.ContactRelation.Where(c => c.Contact.StationaryPhone != null).Select(c => c.Contact.StationaryPhone)) : null) : null,
                ContactMobilePhoneFormatted = contactMobilePhoneFormattedColumnVisible ? (x.ContactRelation != null ? string.Join(", ", x.ContactRelation.Where(c => c.Contact.MobilePhone != null).Select(c => c.Contact.MobilePhone)) : null) : null,
                ContactEmailAddressFormatted = contactEmailAddressFormattedColumnVisible ? (x.ContactRelation != null ? string.Join(", ", x.ContactRelation.Where(c => c.Contact.EmailAddress != null).Select(c => c.Contact.EmailAddress)) : null) : null,
                ExternalKey = x.ExternalKey,
                IsJiraUser = !isJiraUserColumnVisibility ? false : !string.IsNullOrEmpty(x.JiraUserId)
            });


        // The page is read here so that its ids can drive the separate login, manager group and
        // attribute queries.
        var entites = await viewQuery.ToListAsync();

        if (IsUserLoginColumnVisible)
        {
            var personIds = entites.Select(x => x.Id).ToList();

            var query2 = _context.UserLogin
                .Where(x => x.UserIdentityLogin.Any(i => personIds.Contains(i.UserIdentity.PersonId)));

            // Each login is given the PersonId of its first identity link only, so a login linked
            // to several people shows under just one of them.
            var items = await query2.Select(x => new
            {
                PersonId = x.UserIdentityLogin.FirstOrDefault().UserIdentity.PersonId,
                Username = x.Username,
                Disabled = x.Disabled
            }).ToListAsync();

            foreach (var person in entites)
            {
                // Keys are usernames and the value is true when the login is not disabled.
                // ToDictionary requires each username to appear only once for a person.
                person.UserLoginsWithAcitive = items.Where(x => x.PersonId == person.Id).ToDictionary(x => x.Username, x => !x.Disabled);
            }
        }

        #region ManagerGroups

        if (withManagerGroups)
        {
            var personIds = entites.Select(x => x.Id).ToList();
            var orgPersons = await _context.OrganizationPerson.Where(x => x.PersonId != null && personIds.Contains(x.PersonId.Value))
                .Select(x => new
                {
                    x.PersonId,
                    x.ManagerGroupId,
                    ManagerGroupDisplayValue = x.ManagerGroupId.HasValue ? x.ManagerGroup.DisplayValue : null
                })
                .ToListAsync();

            entites.ForEach(person =>
            {
                var orgPersonsForPerson = orgPersons.Where(x => x.PersonId == person.Id).ToList();
                // One line per organisation membership, with an empty string where no manager
                // group is set, so the lines stay in step with the other "\r\n" columns.
                person.OrganizationsManagerGroupIdsFormatted = string.Join("\r\n", orgPersonsForPerson.Select(x => x.ManagerGroupId != null ? x.ManagerGroupId.ToString() : string.Empty));
                person.OrganizationsManagerGroupNamesFormatted = string.Join("\r\n", orgPersonsForPerson.Select(x => x.ManagerGroupDisplayValue != null ? x.ManagerGroupDisplayValue : string.Empty));
            });
        }

        #endregion

        #region AttributeValues

        // Custom attribute values are always loaded, whatever the visible columns. Attributes with
        // a SystemAttributeCode are left out.
        var personIdsAttr = entites.Select(x => x.Id).ToList();

        var attributeValues = await _context.PersonAttributeValue
            .Where(x => personIdsAttr.Contains(x.ParentId))
            .Where(x => x.Definition.SystemAttributeCode == null)
            .Select(x => new
            {
                ParentId = x.ParentId,
                AttributeName = x.Definition.Name,
                Value = x.DataType == AttributeDataType.Bit ? x.BitValue.GetValueOrDefault().ToString() :
                    (x.DataType == AttributeDataType.DateTime ? (x.DateTimeValue.HasValue ? x.DateTimeValue.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm:ss") : string.Empty) :
                    (x.DataType == AttributeDataType.DictionaryValue ? x.DictionaryValue.FullPathValue :
                    (x.DataType == AttributeDataType.String ? x.StringValue :
                    (x.DataType == AttributeDataType.Decimal ? x.DecimalValue.ToString() :
                    (x.DataType == AttributeDataType.Numeric ? x.NumericValue.ToString() :
                    (x.DataType == AttributeDataType.String ? x.StringValue : ""))))))
            })
            .ToListAsync();

        // A person can hold several values for one attribute name, and these are joined with
        // commas, for example "A" and "B" become "A,B". This keeps names unique per person, which
        // ToDictionary below requires. Definitions that share a Name are merged the same way.
        attributeValues = attributeValues.GroupBy(x => new { x.ParentId, x.AttributeName })
        .Select(x => new
        {
            ParentId = x.Key.ParentId,
            AttributeName = x.Key.AttributeName,
            Value = string.Join(",", x.Select(y => y.Value))
        })
        .ToList();

        entites.ForEach(person =>
        {
            person.AttributeValues = attributeValues.Where(x => x.ParentId == person.Id).ToDictionary(x => x.AttributeName, x => x.Value);
        });

        #endregion


        var result = new DataAccessResult<PersonGridInlineDto>(entites);

        // The total is counted on the unpaged query with the request's sorts, filters and
        // remaining includes, so it covers every matching person, not just this page. It runs as a
        // separate query after the page has been read.
        result.SetTotalCount(await query.ApplySorts(dataQuery.DataSourceRequest?.Sorts).ApplyFilter(dataQuery.DataSourceRequest?.Filters).ApplyIncludes(dataQuery.With).CountAsync());

        return result;
    }
}
