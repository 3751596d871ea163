/*
 * Answers existence and lookup questions about organizations and builds the list, single-record
 * and grid queries over the EF context's organization set. The many Exists methods each run one
 * AnyAsync query, mostly excluding the organization being edited by id, so a value counts as taken
 * only when another record holds it. The list paths start from CreateBaseQueryForGetAll, which
 * narrows by access levels, prepares attribute filter and sort handlers for the request and adds
 * includes through ApplyWith, before handing the query to the inherited GetAllAsync. ApplyWith
 * removes the include keys it honours from dataQuery.With, so a key is consumed once per
 * DataQuery.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Specifications.Issues;
using Pelbefen.Domain.Specifications.Organizations;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using Pelbefen.Shared;
using System.Threading.Tasks;
using Pelbefen.Web.DTO.Core.Organization;
using AutoMapper;
using Pelbefen.Web.DTO.Core.Organization.Queries;
using System.Resources;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class OrganizationDAORepository : CRUDDAORepository<Organization, OrganizationEF>
    {
        /// <summary>
        /// Organizations whose type carries the given system code, optionally narrowed to what the
        /// access levels allow; disabled organizations are not excluded here.
        /// </summary>
        public Task<DataAccessResult<Organization>> GetAllByTypeCodeAsync(DataQuery dataQuery, Guid systemCode, List<OrganizationDataAccessLevel> accessLevels)
        {
            IQueryable<OrganizationEF> query = _context.Organization;

            // A null list means no access narrowing at all; a non-null list, even an empty one, is
            // turned into the accessibility specification's predicate.
            if (accessLevels != null)
            {
                var accessibleSpec = new OrganizationAccessibleSpecification(accessLevels);
                query = query.Where(accessibleSpec.ToExpression());
            }
            // The type match goes through the OrganizationType navigation, so it is translated
            // into the database query.
            query = query.Where(x => x.OrganizationType.SystemCode == systemCode);

            return GetAllAsync(query, dataQuery);
        }

        /// <summary>
        /// True when any organization, disabled or not, has this id.
        /// </summary>
        public Task<bool> ExistsOrganization(Guid id)
        {
            return _context.Organization.AnyAsync(x => x.Id == id);
        }

        /// <summary>
        /// With an id, that organization is excluded, so an edited record does not conflict with
        /// its own NIP; disabled organizations still count as holders.
        /// </summary>
        public Task<bool> ExistsOrganizationWithNIP(string NIP, Guid? id = null)
        {
            if (id is not null)
            {
                return _context.Organization.AnyAsync(x => x.NIP == NIP && x.Id != id);
            }

            return _context.Organization.AnyAsync(x => x.NIP == NIP);
        }

        /// <summary>
        /// This and the following equality checks through ExistsOrganizationZipCode compare with
        /// plain ==, so case handling is left to the database collation, and each ignores the
        /// organization with the given id.
        /// </summary>
        public Task<bool> ExistsOrganizationName(Guid id, string name)
        {
            return _context.Organization.AnyAsync(x => x.Id != id && x.Name == name);
        }

        public Task<bool> ExistsOrganizationDescription(Guid id, string description)
        {
            return _context.Organization.AnyAsync(x => x.Id != id && x.Description == description);
        }

        public Task<bool> ExistsOrganizationCode(Guid id, string code)
        {
            return _context.Organization.AnyAsync(x => x.Id != id && x.Code == code);
        }

        public Task<bool> ExistsOrganizationOrganizationNationalIdNumber(Guid id, string nationalIdNumber)
        {
            return _context.Organization.AnyAsync(x => x.Id != id && x.NationalIdNumber == nationalIdNumber);
        }

        /// <summary>
        /// Unlike ExistsOrganizationWithNIP, only enabled organizations count here, so a disabled
        /// one holding the same NIP is not a conflict.
        /// </summary>
        public Task<bool> ExistsOrganizationNIP(Guid id, string NIP)
        {
            return _context.Organization.AnyAsync(x => x.Id != id && x.NIP == NIP&& x.Disabled==false);
        }

        /// <summary>
        /// Appending "" turns null into an empty string before upper-casing, so the match is
        /// case-insensitive and a null KRS matches stored null or empty values; "abc" matches
        /// "ABC".
        /// </summary>
        public Task<bool> ExistsOrganizationKRS(Guid id, string KRS)
        {
            return _context.Organization.AnyAsync(x => x.Id != id && ((x.KRS+"").ToUpper() == (KRS+"").ToUpper()));
        }

        public Task<bool> ExistsOrganizationREGON(Guid id, string REGON)
        {
            return _context.Organization.AnyAsync(x => x.Id != id && ((x.REGON+"").ToUpper() == (REGON+"").ToUpper()));
        }

        public Task<bool> ExistsOrganizationCity(Guid id, string city)
        {
            return _context.Organization.AnyAsync(x => x.Id != id && x.AddressCity == city);
        }

        public Task<bool> ExistsOrganizationStreet(Guid id, string street)
        {
            return _context.Organization.AnyAsync(x => x.Id != id && x.AddressStreet == street);
        }

        public Task<bool> ExistsOrganizationZipCode(Guid id, string zipCode)
        {
            return _context.Organization.AnyAsync(x => x.Id != id && x.AddressZipCode == zipCode);
        }

        /// <summary>
        /// Looks at attribute values of other organizations: true when any organization other than
        /// organizationId holds exactly this string for the attribute definition.
        /// </summary>
        public async Task<bool> ExistsAttribute(Guid organizationId, Guid attributeId, string value)
        {
            return await _context.OrganizationAttributeValue.AnyAsync(x => x.ParentId != organizationId && x.DefinitionId == attributeId && x.StringValue == value);
        }

        /// <summary>
        /// Organizations linked to the issue through any IssueRelation row, with no access-level or
        /// disabled filtering.
        /// </summary>
        public Task<DataAccessResult<Organization>> GetAllAssociatedWithIssueAsync(Guid issueId, DataQuery dataQuery)
        {
            return GetAllAsync(_context.Organization.Where(x => x.IssueRelation.Any(y => y.IssueId == issueId)), dataQuery);
        }

        /// <summary>
        /// Shared starting point of the list queries; returns an unexecuted query that callers
        /// narrow further.
        /// </summary>
        private async Task<IQueryable<OrganizationEF>> CreateBaseQueryForGetAll(DataQuery dataQuery, List<OrganizationDataAccessLevel> accessLevels)
        {
            IQueryable<OrganizationEF> query = GetEntityRepository();

            if (accessLevels != null)
            {
                var accessibleSpec = new OrganizationAccessibleSpecification(accessLevels);
                query = query.Where(accessibleSpec.ToExpression());
            }

            // Every attribute definition is loaded so that filter and sort handlers can be set up
            // for attribute columns in the request.
            var attributeDict = await _context.AttributeDefinition.ToListAsync();

            var reportFilterBuilder = new DataFilterBuilder<OrganizationEF>();

            var filtersHandler = reportFilterBuilder.AddAttributesFilterAndSortHandlers(attributeDict, null);

            // The handlers are built and applied against the request itself rather than the query,
            // so they work on the request's filters and sorts before GetAllAsync reads them.
            filtersHandler.AddHorizonAttribiutesFilterHandlers()
                .BuildAndApply(dataQuery.DataSourceRequest);

            // Must follow the handler setup but precede execution; includes chosen from
            // dataQuery.With become part of the returned query.
            query = ApplyWith(query, dataQuery);

            return query;
        }

        /// <summary>
        /// Same as GetAllWithDiasabledAsync but keeps only organizations that are not disabled.
        /// </summary>
        public async Task<DataAccessResult<Organization>> GetAllAsync(DataQuery dataQuery, List<OrganizationDataAccessLevel> levels)
        {
            var query = await CreateBaseQueryForGetAll(dataQuery, levels);
            query = query.Where(x => x.Disabled == false);
            return await GetAllAsync(query, dataQuery);
        }

        public async Task<DataAccessResult<Organization>> GetAllWithDiasabledAsync(DataQuery dataQuery, List<OrganizationDataAccessLevel> levels)
        {
            var query = await CreateBaseQueryForGetAll(dataQuery, levels);
            return await GetAllAsync(query, dataQuery);
        }

        /// <summary>
        /// Includes requested through dataQuery.With are added before the inherited query-based
        /// GetAsync looks up the id.
        /// </summary>
        public override Task<DataAccessResult<Organization>> GetAsync(Guid id, DataQuery dataQuery)
        {
            IQueryable<OrganizationEF> query = GetEntityRepository();
            query = ApplyWith(query, dataQuery);

            return GetAsync(query, id, dataQuery);
        }

        /// <summary>
        /// AsNoTracking means the loaded entity is not tracked by the context, so later changes to
        /// it are not saved through this context.
        /// </summary>
        public async Task<DataAccessResult<Organization>> GetAsNoTrakckingAsync(Guid id, DataQuery dataQuery)
        {
            IQueryable<OrganizationEF> query = GetEntityRepository();
            query = ApplyWith(query, dataQuery);

            return await GetAsync(query.AsNoTracking(), id, dataQuery);
        }

        /// <summary>
        /// Reads the logo of the first organization whose type is the own-organization code; no
        /// such organization and an empty id both come back as null.
        /// </summary>
        public async Task<Guid?> GetOurOrganizationLogoFileResourceId()
        {
            var resourceId = await _context.Organization
                .Where(x => x.OrganizationType.SystemCode == OrganizationTypeCode.OurOrganization)
                .Select(x => x.LogoFileResourceId)
                .FirstOrDefaultAsync();
            return resourceId == Guid.Empty ? null : resourceId;
        }

        /// <summary>
        /// Exact match on the external key; when nothing matches, the default Guid.Empty is turned
        /// into null.
        /// </summary>
        public async Task<Guid?> GetOrganizationIdByExternalKey(string externalKey)
        {
            var organization = await _context.Organization
                .Where(x => x.ExternalKey == externalKey)
                .Select(x => x.Id)
                .FirstOrDefaultAsync();
            return organization == Guid.Empty ? null : organization;
        }

        /// <summary>
        /// Unlike GetOrganizationIdByExternalKey, the match is case-insensitive and null-tolerant
        /// via the + "" and ToUpper pattern, and the full domain object is returned through
        /// GetAllAsync with a fresh DataQuery.
        /// </summary>
        public async Task<Organization?> GetOrganizationByExternalKey(string externalKey)
        {
            var query = _context.Organization.Where(x => (x.ExternalKey + "").ToUpper() == (externalKey + "").ToUpper());
            return (await GetAllAsync(query, new DataQuery())).Data.FirstOrDefault();
        }

        /// <summary>
        /// Case-insensitive, null-tolerant check of the external key against organizations other
        /// than id; the address checks below follow the same pattern.
        /// </summary>
        public Task<bool> ExistsOrganizationExternalKey(Guid id, string externalKey)
        {
            return _context.Organization.AnyAsync(x => x.Id != id && (x.ExternalKey + "").ToUpper() == (externalKey + "").ToUpper());
        }

        public Task<bool> ExistsOrganizationPropertyNumber(Guid id, string propertyNumber)
        {
            return _context.Organization.AnyAsync(x => x.Id != id && (x.AddressPropertyNumber + "").ToUpper() == (propertyNumber + "").ToUpper());
        }

        public Task<bool> ExistsOrganizationApartmentNumber(Guid id, string apartmentNumber)
        {
            return _context.Organization.AnyAsync(x => x.Id != id && (x.AddressApartmentNumber + "").ToUpper() == (apartmentNumber + "").ToUpper());
        }

        public Task<bool> ExistsOrganizationCommune(Guid id, string commune)
        {
            return _context.Organization.AnyAsync(x => x.Id != id && (x.AddressCommune + "").ToUpper() == (commune + "").ToUpper());
        }

        public Task<bool> ExistsOrganizationProvince(Guid id, string province)
        {
            return _context.Organization.AnyAsync(x => x.Id != id && (x.AddressProvince + "").ToUpper() == (province + "").ToUpper());
        }

        public Task<bool> ExistsOrganizationCounty(Guid id, string county)
        {
            return _context.Organization.AnyAsync(x => x.Id != id && (x.AddressCounty + "").ToUpper() == (county + "").ToUpper());
        }

        /// <summary>
        /// Each recognised key adds its include only when present; Remove both tests for the key
        /// and takes it out, and a null With adds nothing.
        /// </summary>
        private IQueryable<OrganizationEF> ApplyWith(IQueryable<OrganizationEF> query, DataQuery dataQuery)
        {
            if (dataQuery.With?.Remove("AttributeValues.Attribute") == true)
            {
                query = query
                .Include(c => c.AttributeValues)
                .ThenInclude(x => x.Definition);
            }

            // CostCenters and SLAContracts both include the same relation collection, each then
            // loading a different reference on it.
            if (dataQuery.With?.Remove("CostCenters") == true)
            {
                query = query
                .Include(c => c.OrganizationRelationOrganization)
                .ThenInclude(x => x.CostCenter);
            }

            if (dataQuery.With?.Remove("SLAContracts") == true)
            {
                query = query
                .Include(c => c.OrganizationRelationOrganization)
                .ThenInclude(x => x.SLAContract);
            }

            return query;
        }

        /// <summary>
        /// Returns null when no organization has this id, as FirstOrDefaultAsync yields the default
        /// string.
        /// </summary>
        public async Task<string> GetOrganizationName(Guid id)
        {
            return await _context.Organization.Where(x => x.Id == id).Select(x => x.Name).FirstOrDefaultAsync();
        }
            /// <summary>
        /// Organizations the user may see, as grid rows (filtered, sorted and paged by the grid
        /// request).
        /// </summary>
        public async Task<DataAccessResult<OrganizationGridInlineDto>> GetAllForGridAsync(GetOrganizationsGridInLineListQuery dataQuery, List<OrganizationDataAccessLevel> accessLevels)
        {
            // The grid query is passed where a DataQuery is expected, so the base query uses its
            // access narrowing, attribute handlers and includes.
            var query = await CreateBaseQueryForGetAll(dataQuery, accessLevels);
            // Grid filters and sorts apply to the organizations (the attribute columns, and those
            // held in another shape: Address, GridColumn) before projecting to the rows; paging
            // applies to the rows.
            var request = dataQuery.DataSourceRequest;
            // For Address the provider builds a string filter and sort over the concatenated
            // address expression; for contact, cost center, SLA and billing-rate columns it works
            // over the strings GridColumn yields, and any other member gets null from both
            // providers.
            new DataFilterBuilder<OrganizationEF>()
                .AddFilterProvider(x => x.Member == "Address" ? BuildStringFilter(x, Address) : GridColumn(x.Member) is { } values ? BuildStringsFilter(x, values) : null)
                .AddSortProvider(x => x.Member == "Address" ? Expression.Lambda<Func<OrganizationEF, object>>(Address.Body, Address.Parameters) : GridColumn(x.Member) is { } values ? FirstString(values) : null)
                .BuildAndApply(request);

            // Filters and sorts run on the entity query; the projection then joins the related
            // names into single strings per row, with cost centers separated by commas and SLA
            // contracts and billing rates by a newline and space.
            var rows = query.AsNoTracking().ApplyFilter(request?.Filters).ApplySorts(request?.Sorts).Select(x => new OrganizationGridInlineDto
            {
                Id = x.Id,
                Name = x.Name,
                Description = x.Description,
                Code = x.Code,
                OrganizationTypeId = x.OrganizationTypeId,
                LogoId = x.LogoFileResourceId,
                NIP = x.NIP,
                KRS = x.KRS,
                REGON = x.REGON,
                NationalIdNumber = x.NationalIdNumber,
                AddressCity = x.AddressCity,
                AddressStreet = x.AddressStreet,
                AddressZipCode = x.AddressZipCode,
                Disabled = x.Disabled,
                MemberEmailMask = x.MemberEmailMask,
                ExternalKey = x.ExternalKey,
                CostCentersFormatted = string.Join(",", x.OrganizationRelationOrganization.Where(r => r.CostCenterId.HasValue).Select(r => r.CostCenter.Name)),
                SLAContractsFormatter = string.Join("\n ", x.OrganizationRelationOrganization.Where(r => r.SLAContractId.HasValue).Select(r => r.SLAContract.Name)),
                OrganizationContractBillingRate = string.Join("\n ", x.OrganizationRelationOrganization.Where(r => r.OrganizationContractBillingRateId.HasValue).Select(r => r.OrganizationContractBillingRate.Name + " [" + r.OrganizationContractBillingRate.BillingPeriod.ToString() + "]")),
            });

            // Only Page and PageSize are copied into the new request, so GetAllAsync does not
            // reapply the entity-level filters and sorts to the projected rows; a null request
            // stays null.
            return await GetAllAsync(rows, new DataQuery { DataSourceRequest = request == null ? null
                : new Kendo.Mvc.UI.DataSourceRequest { Page = request.Page, PageSize = request.PageSize } });
        }

        /// <summary>
        /// The organization's address as the grid's Address column takes it.
        /// </summary>
        private static readonly Expression<Func<OrganizationEF, string>> Address = x => (x.AddressCity ?? "") + " " + (x.AddressStreet ?? "") + " " + (x.AddressZipCode ?? "") + " " + (x.AddressProvince ?? "");

        /// <summary>
        /// The values a grid column joins that the organization holds in another shape (of its
        /// contacts, cost centers, SLA contracts and billing rates); null for other columns.
        /// </summary>
        private static Expression<Func<OrganizationEF, IEnumerable<string>>> GridColumn(string member) => member switch
        {
            "ContactsName" => x => x.ContactRelation.Select(c => c.Contact.Name),
            "ContactsEmail" => x => x.ContactRelation.Select(c => c.Contact.EmailAddress),
            "ContactsPhone" => x => x.ContactRelation.Select(c => c.Contact.MobilePhone + "; " + c.Contact.StationaryPhone),
            "ContactsAddress" => x => x.ContactRelation.Select(c => c.Contact.AddressCity + " " + c.Contact.AddressStreet + " " + c.Contact.AddressZipCode + ", " + c.Contact.AddressProvince + " " + c.Contact.AddressCountry),
            nameof(OrganizationGridInlineDto.CostCentersFormatted) => x => x.OrganizationRelationOrganization.Where(r => r.CostCenterId.HasValue).Select(r => r.CostCenter.Name),
            nameof(OrganizationGridInlineDto.SLAContractsFormatter) => x => x.OrganizationRelationOrganization.Where(r => r.SLAContractId.HasValue).Select(r => r.SLAContract.Name),
            nameof(OrganizationGridInlineDto.OrganizationContractBillingRate) => x => x.OrganizationRelationOrganization.Where(r => r.OrganizationContractBillingRateId.HasValue).Select(r => r.OrganizationContractBillingRate.Name + " [" + r.OrganizationContractBillingRate.BillingPeriod.ToString() + "]"),
            _ => null
        };
}
}
