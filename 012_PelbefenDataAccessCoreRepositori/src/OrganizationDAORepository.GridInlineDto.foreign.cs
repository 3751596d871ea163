using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.UserSettings;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Shared;
using Pelbefen.Shared.UIConfiguration;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.Core.Contact;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.Organization.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using DataAccessResult = Pelbefen.DataAccess.Core.Helpers.DataAccessResult<Pelbefen.Web.DTO.Core.Organization.OrganizationGridInlineDto>;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class OrganizationDAORepository : CRUDDAORepository<Organization, OrganizationEF>
    {
        // -----------------------------------------------------------------------

        public async Task<DataAccessResult> GetAllAsGridInlineDto(GetOrganizationsGridInLineListQuery dataQuery, List<string>? levels = null, bool returnAll = false)
        {
            // Prepare base query
            IQueryable<OrganizationEF> base_query = await this.CreateBaseQueryForGetAll(dataQuery, levels);
            // Each flag is captured by the Select projection below. A false flag makes the
            // matching conditional yield null, so that column's joins can be dropped from the
            // query.
            bool costCenterColumnVisible = false;
            bool contact_name_visible = false;
            bool contact_email_visible = false;
            bool contact_phone_visible = false;
            bool contact_address_visible = false;
            bool contactColunVisibile = false;
            bool slaContractsColumnVisible = false;
            bool billingRateColumnVisible = false;
            // Every optional column stays hidden when no view definition is given. In that case
            // the heavy joins for cost centers, contacts, billing rates and SLA contracts are left
            // out of the projection, and those properties come back null.
            if (dataQuery.ViewDefinitionId.HasValue)
            {
                // Takes the first stored layout whose key is the organizations grid or starts with
                // the grid-selection prefix. If several match, which one is used depends on the
                // order the database returns them in, because no ordering is applied.
                var value = await this._context.UIConfiguration.Where(x => x.UIViewDefinitionId == dataQuery.ViewDefinitionId && (x.Key == HorizonGridKey.GridOrganizations || x.Key.StartsWith(HorizonGridKey.GridSelection))).Select(x => x.Value).FirstOrDefaultAsync();
                GridSettings settings = null;

                // A missing or empty stored value leaves settings null. GridColumnIsVisible then
                // receives null for every column.
                if (!string.IsNullOrEmpty(value))
                {
                    settings = JsonConvert.DeserializeObject<GridSettings>(value);
                }
                costCenterColumnVisible = GridColumnIsVisible(settings, COST_CENTERS_FORMATTTED_ATTRIBUTE_NAME);
                contact_name_visible = GridColumnIsVisible(settings, CONTACTS_NAME_ATTRIBUTE_NAME);
                contact_email_visible = GridColumnIsVisible(settings, CONTACTS_EMAIL_ATTRIBUTE_NAME);
                contact_phone_visible = GridColumnIsVisible(settings, CONTACTS_PHONE_ATTRIBUTE_NAME);
                contact_address_visible = GridColumnIsVisible(settings, CONTACTS_ADDRESS_ATTRIBUTE_NAME);
                slaContractsColumnVisible = GridColumnIsVisible(settings, SLA_CONTRACTS_FORMATTED);
                billingRateColumnVisible = GridColumnIsVisible(settings, "OrganizationContractBillingRate");

                // All four contact fields come from the same ContactRelation projection, so the
                // contacts are loaded when any one of them is shown.
                contactColunVisibile = contact_name_visible || contact_email_visible || contact_phone_visible || contact_address_visible;
            }

            // Adapt query conditions to data query
            if (dataQuery.CostCenterId != null)
            {
                // This keeps organizations that have at least one relation row pointing at the
                // requested cost center. Any() keeps each such organization once, even when
                // several of its relations match.
                base_query = base_query.Where(x => x.OrganizationRelationOrganization.Any(c => c.CostCenterId == dataQuery.CostCenterId));
            }
            // This filter applies only when IncludeDisabled is exactly false. A nullable true or
            // null leaves disabled organizations in the results.
            if (dataQuery.IncludeDisabled == false)
                base_query = base_query.Where(x => x.Disabled == false);

            // Paging, sorting and the grid filters come from ApplyDataQuery. The total count
            // further down repeats sorts, filters and includes on base_query but not the paging,
            // so the page and the total stay consistent only while both keep the same filtering.
            IQueryable<OrganizationEF> query = base_query.ApplyDataQuery(dataQuery);

            // Execute query with paging
            List<OrganizationGridInlineDto> paged_result = await query
                .Select(x => new OrganizationGridInlineDto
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
                    CostCentersFormatted = costCenterColumnVisible && x.OrganizationRelationOrganization != null
                        ? String.Join(",", x.OrganizationRelationOrganization.Where(r => r.CostCenterId.HasValue).Select(r => r.CostCenter.Name))
                        : null,
                    Contacts = contactColunVisibile && x.ContactRelation != null ? x.ContactRelation
                        .Select(c => new ContactGridInlineDto()
                        {
                            Id = c.ContactId,
                            Name = c.Contact.Name,
                            Email = c.Contact.EmailAddress,
                            PhoneNumber = string.IsNullOrEmpty(c.Contact.MobilePhone) ? (string.IsNullOrEmpty(c.Contact.StationaryPhone) ? null : c.Contact.StationaryPhone) : c.Contact.MobilePhone + "; " + c.Contact.StationaryPhone,
                            Address = c.Contact.AddressCity + " " + c.Contact.AddressStreet + " " + c.Contact.AddressZipCode + ", " + c.Contact.AddressProvince + " " + c.Contact.AddressCountry
                        })
                        .ToList() : null,
                    OrganizationContractBillingRate = billingRateColumnVisible && x.OrganizationRelationOrganization != null
                        ? String.Join("\n ", x.OrganizationRelationOrganization.Where(r => r.OrganizationContractBillingRateId.HasValue).Select(r => r.OrganizationContractBillingRate.Name + " [" + r.OrganizationContractBillingRate.BillingPeriod + "]"))
                        : null,
                    SLAContractsFormatter = slaContractsColumnVisible && x.OrganizationRelationOrganization != null
                        ? String.Join("\n ", x.OrganizationRelationOrganization.Where(r => r.SLAContractId.HasValue).Select(r => r.SLAContract.Name))
                        : null
                })
                .ToListAsync();

            // Load and aggregate attribute values into comma-separated strings
            var attribute_values = await this._context.OrganizationAttributeValue
               .Where(x => paged_result.Select(y => y.Id).Contains(x.ParentId) && !x.Definition.SystemAttributeCode.HasValue)
               .Select(x => new
               {
                   ParentId = x.ParentId,
                   AttributeName = x.Definition.Name,
                   Value = x.DataType == AttributeDataType.Bit ? x.BitValue.GetValueOrDefault().ToString() :
                       x.DataType == AttributeDataType.DateTime ? (x.DateTimeValue.HasValue ? x.DateTimeValue.GetValueOrDefault().ToString("yyyy-MM-dd HH:mm:ss") : String.Empty) :
                       x.DataType == AttributeDataType.DictionaryValue ? x.DictionaryValue.FullPathValue :
                       x.DataType == AttributeDataType.String ? x.StringValue :
                       x.DataType == AttributeDataType.Decimal ? x.DecimalValue.ToString() :
                       x.DataType == AttributeDataType.Numeric ? x.NumericValue.ToString() :
                       x.DataType == AttributeDataType.String ? x.StringValue : String.Empty
               }).ToListAsync();

            // Collapses several values of one attribute on one organization into a single
            // comma-joined string. Example: two rows (7, "Region", "North") and (7, "Region",
            // "South") become (7, "Region", "North,South"). The order inside the string follows
            // the order the query returned the rows in.
            attribute_values = attribute_values.GroupBy(x => new { x.ParentId, x.AttributeName })
                .Select(x => new { x.Key.ParentId, x.Key.AttributeName, Value = String.Join(",", x.Select(y => y.Value)) })
                .ToList();

            // Attributes are matched to each row in memory. An organization with no custom
            // attribute values gets an empty list, not null.
            paged_result.ForEach(x => x.Attributes = attribute_values.Where(v => v.ParentId == x.Id)
                    .Select(v => new OrganizationDtoAttributeValue(x.Id, v.AttributeName, v.Value)).ToList());

            // Create aggregated DataAccessResult with paged results
            var aggregatedResult = new DataAccessResult(paged_result);

            // Calculate totals for entities
            var entities_count = await base_query
                .ApplySorts(dataQuery.DataSourceRequest?.Sorts)
                .ApplyFilter(dataQuery.DataSourceRequest?.Filters)
                .ApplyIncludes(dataQuery.With)
                .CountAsync();
            // The total counts every match before paging, so the grid can show the full number of
            // pages. It is built from base_query, so the cost-center and disabled filters applied
            // above are included in it.
            aggregatedResult.SetTotalCount(entities_count);

            return aggregatedResult;
        }
    }
}
