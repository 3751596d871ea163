/*
 * Reads and writes license inventory records through Entity Framework and serves the grid that
 * lists them. Grid requests arrive as a DataQuery whose With list names the related data to show;
 * GetAllForGridAsync takes the names it handles out of that list, registers filter and sort
 * providers for computed grid columns, then projects each row to a flat DTO. Editing reconciles
 * the key collection with what is stored. The quantity and removal methods write straight to the
 * database with ExecuteUpdateAsync, so entities already tracked by the shared context do not see
 * those changes.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Licenses;
using Pelbefen.Domain.Entities.Licenses;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Licenses.LicenseInventory;
using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories.Licenses;

/// <summary>
/// Repository over LicenseInventoryEF rows that the CRUD base class maps to the LicenseInventory
/// domain type with the given mapper.
/// </summary>
public class LicenseInventoryRepository(EntityContext context, IMapper mapper) : CRUDDAORepository<LicenseInventory, LicenseInventoryEF>(context, mapper)
    {
        /// <summary>
        /// The base class and every query in this class start from the set returned here.
        /// </summary>
        protected override DbSet<LicenseInventoryEF> GetEntityRepository()
        {
            return _context.LicenseInventory;
        }

        /// <summary>
        /// The stored keys are loaded first, so the key list is matched against them: a key the
        /// form no longer holds is removed. A key added in the form is new although its id is set:
        /// it is tracked as added, not as a changed row that the store does not hold.
        /// </summary>
        public override async Task EditAsync(LicenseInventory dao)
        {
            await _context.Set<LicenseInventoryKeyEF>().Where(x => x.LicenseInventoryId == dao.Id).LoadAsync();
            await base.EditAsync(dao);
            // FindAsync returns the tracked entity updated by the base edit. Each key in it is
            // checked against the database, and one with no stored row is marked Added so that
            // saving inserts it. With no entity the loop runs over an empty list.
            foreach (var key in (await GetEntityRepository().FindAsync(dao.Id))?.Keys ?? [])
                if (!await _context.Set<LicenseInventoryKeyEF>().AnyAsync(x => x.Id == key.Id))
                    _context.Entry(key).State = EntityState.Added;
        }

        /// <summary>
        /// Dohvatanje licenci iz inventara
        /// </summary>
        /// <param name="dataQuery"></param>
        /// <returns></returns>
        public async Task<DataAccessResult<LicenseInventoryGridInlineDto>> GetAllForGridAsync(DataQuery dataQuery)
        {
            var query = GetEntityRepository();
            // Remove returns true only when the name was in the list, so each flag records whether
            // that related data was requested. Taking the name out keeps ApplyDataQuery and
            // ApplyIncludes from handling it. A null With leaves every flag false.
            var withLicenseType = dataQuery.With?.Remove("LicenseType") == true;
            var withSoftware = dataQuery.With?.Remove("Software") == true;
            var withOrganization = dataQuery.With?.Remove("Organization") == true;
            var withOrganizationalStructure = dataQuery.With?.Remove("OrganizationalStructure") == true;
            var withLocationStructure = dataQuery.With?.Remove("LocationStructure") == true;
            var withDistributorOrganization = dataQuery.With?.Remove("DistributorOrganization") == true;
            var withKeys = dataQuery.With?.Remove("Keys") == true;

            // Filteri i sortovi
            var filterBuilder = new DataFilterBuilder<LicenseInventoryEF>();

            // Both providers have to be registered before BuildAndApply, which turns the request's
            // filters and sorts into expressions.
            ApplyDataSourceRequestFilter(filterBuilder);
            ApplyDataSourceRequestSort(filterBuilder);

            filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);

            // Query formiranje
            var collectionsData = query.ApplyDataQuery(dataQuery);

            // Related names are read through navigation properties inside the projection, so the
            // query joins them in without includes. A name that was not requested comes back as an
            // empty string. Keys are joined with commas, for example keys A1 and B2 give "A1,B2".
            var entStockData = await collectionsData.Select(x => new LicenseInventoryGridInlineDto
            {
                Id = x.Id,
                Name = x.Name,
                LicenseTypeName = withLicenseType ? x.LicenseType.Name : "",
                SoftwareName = withSoftware ? x.SoftwareProduct.Name : "",
                OrganizationName = withOrganization ? x.Organization.Name : "",
                OrganizationalStructureName = withOrganizationalStructure ? x.OrganizationalStructure.Name : "",
                LocationStructureName = withLocationStructure ? x.LocationStructure.Name : "",
                Vendor = x.Vendor,
                DistributorOrganizationName = withDistributorOrganization ? x.DistributorOrganization.Name : "",
                Location = x.Location,
                SerialNo = x.SerialNo,
                InventoryNo = x.InventoryNo,
                ExpiryDate = x.ExpiryDate,
                SupportDate = x.SupportDate,
                PurchaseDate = x.PurchaseDate,
                InvoiceNo = x.InvoiceNo,
                NetUnitPrice = x.NetUnitPrice,
                PurchaseVAT = x.PurchaseVAT,
                GrossUnitPrice = x.GrossUnitPrice,
                LicenseKind = x.LicenseKind,
                QuantityPerUsers = x.QuantityPerUsers,
                QuantityPerComputers = x.QuantityPerComputers,
                QuantityNetwork = x.QuantityNetwork,
                QuantityPerUsersInUse = x.QuantityPerUsersInUse,
                QuantityPerComputersInUse = x.QuantityPerComputersInUse,
                Description = x.Description,
                KeysFormatted = withKeys ? string.Join(",", x.Keys.Select(x => x.Key)) : string.Empty
            }).ToListAsync();

            var result = new DataAccessResult<LicenseInventoryGridInlineDto>(entStockData);
            // The total is counted on a separate query from the base set with the request's sorts,
            // filters and includes applied, and without the projection.
            result.SetTotalCount(await query.ApplySorts(dataQuery.DataSourceRequest?.Sorts).ApplyFilter(dataQuery.DataSourceRequest?.Filters).ApplyIncludes(dataQuery.With).CountAsync());

            return result;
        }

        /// <summary>
        /// Runs two separate UPDATE statements against the database, one for each in-use count,
        /// without the change tracker. An id with no row updates nothing and raises no error.
        /// </summary>
        public async Task SetQuantityInUse(Guid licenseInventoryId, int quantityPerUsersInUse, int quantityPerComputersInUse)
        {
           await  _context.LicenseInventory.Where(x => x.Id == licenseInventoryId).ExecuteUpdateAsync(x => x.SetProperty(p => p.QuantityPerUsersInUse, quantityPerUsersInUse));

           await _context.LicenseInventory.Where(x => x.Id == licenseInventoryId).ExecuteUpdateAsync(x => x.SetProperty(p => p.QuantityPerComputersInUse, quantityPerComputersInUse));
        }

        /// <summary>
        /// Narrows the base set to one license type and then lets the base GetAllAsync apply the
        /// data query and map the rows.
        /// </summary>
        public Task<DataAccessResult<Domain.Entities.Licenses.LicenseInventory>> GetAllForTypeAsync(Guid licenseTypeId, DataQuery dataQuery)
        {
            var query = GetEntityRepository().Where(x => x.LicenseTypeId == licenseTypeId);
            return base.GetAllAsync(query, dataQuery);
        }

        /// <summary>
        /// The count is an int, so an id with no row returns 0 and not null.
        /// </summary>
        public async Task<int> GetQuantityPerUsers(Guid id)
        {
            return await _context.LicenseInventory
                .Where(x => x.Id == id)
                .Select(x => x.QuantityPerUsers)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// As with the per-user quantity, an id with no row returns 0.
        /// </summary>
        public async Task<int> GetQuantityPerComputers(Guid id)
        {
            return await _context.LicenseInventory
                .Where(x => x.Id == id)
                .Select(x => x.QuantityPerComputers)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Returns null when no row has this id.
        /// </summary>
        public async Task<string> GetLicenseName(Guid id)
        {
            return await _context.LicenseInventory
                .Where(x => x.Id == id)
                .Select(x => x.Name)
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Soft delete: the row stays in the table and only its RemovedDate is set to the current
        /// UTC time. The result is the number of rows updated, so 1 for a known id and 0 otherwise.
        /// </summary>
        public async Task<int> RemoveAsync(Guid licenseInventoryId, Guid personId, Guid? identityId)
        {
            var personFullName = await QueryGetPersonFullName(personId);
            return await GetEntityRepository()
                .Where(x => x.Id == licenseInventoryId)
                .ExecuteUpdateAsync(x => x
                    .SetProperty(x => x.RemovedDate, DateTime.UtcNow)
                );
        }

        /// <summary>
        /// Kendo datasource request filteri
        /// </summary>
        /// <param name="filterBuilder"></param>
        private void ApplyDataSourceRequestFilter(DataFilterBuilder<LicenseInventoryEF> filterBuilder)
        {
            var inlineAttributeCodes = SystemAttributeCode.GetInlineAttributeCodes().ToList();

            // The provider maps a single grid filter to a predicate on the entity. It returns null
            // when the member, the operator or the value is not one handled here.
            filterBuilder.AddFilterProvider(filter =>
            {
                // The value is upper-cased once, and each name is upper-cased before Contains, so
                // the text match ignores case. A null value becomes the empty string, which every
                // non-null name contains.
                var value = (filter.Value?.ToString() ?? "").ToUpper();

                if (filter.Member == "LicenseTypeName" &&
                    filter.Operator == Kendo.Mvc.FilterOperator.Contains)
                {
                    // The foreign-key check keeps rows with no license type out of the match
                    // before the name is read.
                    return y => y.LicenseTypeId != null && y.LicenseType.Name.ToUpper().Contains(value);
                }
                else if (filter.Member == "SoftwareName" &&
                    filter.Operator == Kendo.Mvc.FilterOperator.Contains)
                {
                    return y => y.SoftwareProductId != null && y.SoftwareProduct.Name.ToUpper().Contains(value);
                }
                else if (filter.Member == "OrganizationName" &&
                    filter.Operator == Kendo.Mvc.FilterOperator.Contains)
                {
                    return y => y.OrganizationId != null && y.Organization.Name.ToUpper().Contains(value);
                }
                else if (filter.Member == "OrganizationalStructureName" &&
                    filter.Operator == Kendo.Mvc.FilterOperator.Contains)
                {
                    return y => y.OrganizationalStructureId != null && y.OrganizationalStructure.Name.ToUpper().Contains(value);
                }
                else if (filter.Member == "LocationStructureName" &&
                    filter.Operator == Kendo.Mvc.FilterOperator.Contains)
                {
                    return y => y.LocationStructureId != null && y.LocationStructure.Name.ToUpper().Contains(value);
                }
                else if (filter.Member == "DistributorOrganizationName" &&
                    filter.Operator == Kendo.Mvc.FilterOperator.Contains)
                {
                    return y => y.DistributorOrganizationId != null && y.DistributorOrganization.Name.ToUpper().Contains(value);
                }
                else if (filter.Member == "QuantityPerUsersFree")
                {
                    // A value that is not an integer, or an operator outside these six
                    // comparisons, falls through to the null result.
                    if (int.TryParse(value, out var q))
                    {
                        if (filter.Operator == Kendo.Mvc.FilterOperator.IsEqualTo)
                        {
                            return y => y.QuantityPerUsers - y.QuantityPerUsersInUse == q;
                        }
                        else if (filter.Operator == Kendo.Mvc.FilterOperator.IsNotEqualTo)
                        {
                            return y => y.QuantityPerUsers - y.QuantityPerUsersInUse != q;
                        }
                        else if (filter.Operator == Kendo.Mvc.FilterOperator.IsGreaterThan)
                        {
                            return y => y.QuantityPerUsers - y.QuantityPerUsersInUse > q;
                        }
                        else if (filter.Operator == Kendo.Mvc.FilterOperator.IsGreaterThanOrEqualTo)
                        {
                            return y => y.QuantityPerUsers - y.QuantityPerUsersInUse >= q;
                        }
                        else if (filter.Operator == Kendo.Mvc.FilterOperator.IsLessThan)
                        {
                            return y => y.QuantityPerUsers - y.QuantityPerUsersInUse < q;
                        }
                        else if (filter.Operator == Kendo.Mvc.FilterOperator.IsLessThanOrEqualTo)
                        {
                            return y => y.QuantityPerUsers - y.QuantityPerUsersInUse <= q;
                        }
                    }
                }
                else if (filter.Member == "QuantityPerComputersFree")
                {
                    if (int.TryParse(value, out var q))
                    {
                        if (filter.Operator == Kendo.Mvc.FilterOperator.IsEqualTo)
                        {
                            return y => y.QuantityPerComputers - y.QuantityPerComputersInUse == q;
                        }
                        else if (filter.Operator == Kendo.Mvc.FilterOperator.IsNotEqualTo)
                        {
                            return y => y.QuantityPerComputers - y.QuantityPerComputersInUse != q;
                        }
                        else if (filter.Operator == Kendo.Mvc.FilterOperator.IsGreaterThan)
                        {
                            return y => y.QuantityPerComputers - y.QuantityPerComputersInUse > q;
                        }
                        else if (filter.Operator == Kendo.Mvc.FilterOperator.IsGreaterThanOrEqualTo)
                        {
                            return y => y.QuantityPerComputers - y.QuantityPerComputersInUse >= q;
                        }
                        else if (filter.Operator == Kendo.Mvc.FilterOperator.IsLessThan)
                        {
                            return y => y.QuantityPerComputers - y.QuantityPerComputersInUse < q;
                        }
                        else if (filter.Operator == Kendo.Mvc.FilterOperator.IsLessThanOrEqualTo)
                        {
                            return y => y.QuantityPerComputers - y.QuantityPerComputersInUse <= q;
                        }
                    }
                }
                else if (filter.Member == "KeysFormatted")
                {
                    return y => y.Keys.Any(x => x.Key.ToUpper().Contains(value));
                }

                return null;

            });
        }

        /// <summary>
        /// Kendo datasource request sortiranja
        /// </summary>
        /// <param name="filterBuilder"></param>
        private void ApplyDataSourceRequestSort(DataFilterBuilder<LicenseInventoryEF> filterBuilder)
        {
            var inlineAttributeCodes = SystemAttributeCode.GetInlineAttributeCodes().ToList();

            // Sort keys for the grid's computed and related columns. Null is returned for any
            // other member.
            filterBuilder.AddSortProvider(sort =>
            {
                if (sort.Member == "LicenseTypeName")
                {
                    // The sort is on the related name. Rows without a license type have a null
                    // navigation here.
                    return y => y.LicenseType.Name;
                }
                else if (sort.Member == "SoftwareName")
                {
                    return y => y.SoftwareProduct.Name;
                }
                else if (sort.Member == "OrganizationName")
                {
                    return y => y.Organization.Name;
                }
                else if (sort.Member == "OrganizationalStructureName")
                {
                    return y => y.OrganizationalStructure.Name;
                }
                else if (sort.Member == "LocationStructureName")
                {
                    return y => y.LocationStructure.Name;
                }
                else if (sort.Member == "DistributorOrganizationName")
                {
                    return y => y.DistributorOrganization.Name;
                }
                else if (sort.Member == "QuantityPerUsersFree")
                {
                    // Sorts on the free count computed in the query, so 6 free comes before 8 free
                    // in ascending order.
                    return y => y.QuantityPerUsers - y.QuantityPerUsersInUse;
                }
                else if (sort.Member == "QuantityPerComputersFree")
                {
                    return y => y.QuantityPerComputers - y.QuantityPerComputersInUse;
                }

                return null;
            });
        }

        /// <summary>
        /// Query - Dohvatanje imena osobe
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private async Task<string> QueryGetPersonFullName(Guid? id)
        {
            // A missing person gives a null result here, and the name returned is then null.
            var person = await _context.Person.Where(x => x.Id == id)
                .Select(x => new { x.FirstName, x.LastName, x.DisplayName })
                .FirstOrDefaultAsync();

            if (person == null)
            {
                return null;
            }

            // A display name that is set wins. Otherwise first and last name are joined with one
            // space, and a missing part leaves that space at the start or the end.
            if (!string.IsNullOrEmpty(person.DisplayName))
            {
                return person.DisplayName;
            }

            return $"{person.FirstName} {person.LastName}";
        }
    }
