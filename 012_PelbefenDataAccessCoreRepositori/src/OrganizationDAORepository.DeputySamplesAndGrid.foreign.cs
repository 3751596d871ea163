using AutoMapper;
using LinqKit;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Core.Repositories.Models;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Organizations;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using static LinqKit.Extensions;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class OrganizationDAORepository : CRUDDAORepository<Organization, OrganizationEF>
    {

        /// <summary>
        /// When sort, filter and paging leave no rows, this returns one placeholder row whose
        /// Status and Receiver text prompt the user to pick companies, instead of an empty list.
        /// </summary>
        public async Task<List<MockDeputyCompanyDetails>> QueryDeputyCompanyDetails(Guid assetId, Guid? context,
            string sort,
            string filter,
            int skip,
            int take,
            string sender
)
        {
            var deputies = await GetMockedCompanyDetails(assetId, TEST_POOL_SIZE, context);
            IQueryable<MockDeputyCompanyDetails> query = deputies.AsQueryable();
            query = query.ApplySorting(sort);
            query = query.ApplyFilters(filter);
            query = query.ApplyPaging(skip, take);
            if (query.Count() > 0) return query.ToList();
            else
            {
                var def = new List<MockDeputyCompanyDetails>();
                def.Add(new MockDeputyCompanyDetails
                {
                    Requested = DateTime.UtcNow,
                    Status = "<- SELECT CUSTOMER COMPANY",
                    Sender = sender,
                    Receiver = "<- SELECT SUPPLCMENT COMPANY",
                    RequestedByEmployee = Environment.UserName,
                    EmployeeCardNumber = Convert.ToInt32(MockDeputyCompanyDetails.Mock4DigitCode),
                    Countries = Array.Empty<Domain.Entities.Extra.CountryDTO>(),
                    AccessLevels = Array.Empty<Guid>(),
                    Id = Guid.NewGuid(),
                    WorkAtLevels = Array.Empty<Guid>()
                });
                return def;
            }
           
        }

        /// <summary>
        /// Rebuilds the random pool on each call. If a person's Id matches parent, that person is
        /// forced into the approved state with at most one deputy before sorting and paging.
        /// </summary>
        public async Task<IReadOnlyCollection<MockDeputyPerson>> QueryDeputyPersonsDashboard(
            Guid assetId,
            Guid sender,
            Guid receiver,
            Guid parent,
            string sort,
            string filter,
            int skip,
            int take)
        {
            var deputies = (await GetMockedPersons(assetId, TEST_POOL_SIZE)).ToList();
            var idIndex = deputies.Select((d, i) => new { d, i }).FirstOrDefault(c => c.d.Id == parent);
            if (idIndex != null)
            {

                deputies[idIndex.i].HasErrors = false;
                deputies[idIndex.i].IsDeputy = false;
                deputies[idIndex.i].IsUpdated = true;
                deputies[idIndex.i].ValidUntil = DateTime.UtcNow.AddYears(1);
                deputies[idIndex.i].SubType.Department = "Dispatcher OP 1";
                deputies[idIndex.i].SubType.OriginCompany = "Contoso";
                deputies[idIndex.i].IsApproved = true;
                deputies[idIndex.i].Deputies = deputies[idIndex.i].Deputies.Take(1).ToList();
            }
            IQueryable<MockDeputyPerson> query = deputies.AsQueryable();
            query = query.ApplySorting(sort);
            query = query.ApplyFilters(filter);
            query = query.ApplyPaging(skip, take);
            return query.ToList();
        }

        public List<MockDeputyPerson> QueryDeputyPersonsDetails(
            Guid assetId,
            Guid sender,
            Guid receiver,
            Guid parent,
            string sort,
            string filter,
            int skip,
            int take)
        {
            // Blocks on async work through Task.Run so this method can stay synchronous. When take
            // is positive it also caps how many rows the generator reads from each source.
            var deputies = Task.Run(async () => await GetMockedPersons(assetId, take > 0 ? take : TEST_POOL_SIZE)).GetAwaiter().GetResult();
            deputies.ForEach(c =>
            {
                c.HasErrors = false;
                c.IsDeputy = false;
                c.IsUpdated = true;
                c.SubType.Department = "Dispatcher OP 1";
                c.SubType.OriginCompany = "Contoso";
                c.ValidUntil = DateTime.UtcNow.AddYears(1);
                c.IsApproved = true;
                c.Deputies = c.Deputies.Take(1).ToList();
            });
            IQueryable<MockDeputyPerson> query = deputies.AsQueryable();
            query = query.ApplySorting(sort);
            query = query.ApplyFilters(filter);
            query = query.ApplyPaging(skip, take);
            return query.ToList();
        }

        public async Task<List<MockDeputyPerson>> QueryDeputyPersonsAll(Guid assetId, Guid companyId, Guid? context,
            string sort,
            string filter,
            int skip,
            int take,
            int level)
        {
            var deputies = (await GetMockedPersons(assetId, TEST_POOL_SIZE)).ToList();
            IQueryable<MockDeputyPerson> query = deputies.AsQueryable();
            query = query.ApplySorting(sort);
            query = query.ApplyFilters(filter);
            query = query.ApplyPaging(skip, take);
            return query.ToList();
        }
        /// <summary>
        /// Always returns a single row describing the entity with the given id. The organization id
        /// list is filled but never used in the result.
        /// </summary>
        private async Task<List<MockDeputyCompanyDetails>> GetMockedCompanyDetails(Guid id, int poolSize, Guid? context)
        {
            var entity = await GetAsync(id, context);
            // Runs the full grid query, which includes the attribute join, only to read up to 30
            // ids.
            var deputies = await Query(new Web.DTO.Core.Common.Queries.GetListQuery(), []);

            var code = Convert.ToInt32(MockDeputyCompanyDetails.Mock4DigitCode);
            var list = new List<Guid>();
            if (deputies.Data.Any()) list.AddRange(deputies.Data.Take(30).Select(c => c.Id));

            return new List<MockDeputyCompanyDetails>() { new MockDeputyCompanyDetails()
            {
                Requested = DateTime.UtcNow,
                Status = "Request received",
                Sender = await FilteredQueryable.Where(c => c.Name.ToLower().Contains("contoso")).Select(c => c.Name).FirstOrDefaultAsync() ?? "",
                Receiver = entity.Name,
                RequestedByEmployee = Environment.UserName,
                EmployeeCardNumber = code,
                Countries = Array.Empty<Domain.Entities.Extra.CountryDTO>(),
                AccessLevels = Array.Empty<Guid>(),
                Id = entity.Id,
                WorkAtLevels = Array.Empty<Guid>()
                }
            };
        }

        /// <summary>
        /// Combines two independent reads: up to poolSize active persons, then up to poolSize
        /// persons with an email not containing "contoso" (deactivated persons included). The same
        /// person can appear in both, so the result can hold up to 2 × poolSize entries with
        /// duplicate Ids.
        /// </summary>
        private async Task<List<MockDeputyPerson>> GetMockedPersons(Guid assetId, int poolSize)
        {
            var code = Convert.ToInt32(MockDeputyCompanyDetails.Mock4DigitCode);
            var persons = await FilteredPersons
               .Include(c => c.Authorization)
               .Where(c => !c.DeactivatedAt.HasValue || c.DeactivatedAt.Value > DateTime.UtcNow)
               .Take(poolSize)
               .Select(t => new MockDeputyPerson
               {
                   FirstName = t.FirstName,
                   LastName = t.LastName,
                   FullName = t.FirstName + " " + t.LastName,
                   Id = t.Id,
                   IsDeputy = false,
                   Email = t.Email,
                   EmployeeId = t.Authorization!.EmployeeId,
                   IsApproved = false,
                   IsUpdated = false,
                   HasErrors = true,
                   ValidUntil = null,
                   SubType = new() { }
               }).ToListAsync();
            persons.AddRange(
                    await FilteredPersons
               .Include(c => c.Authorization)
               .Where(c => !string.IsNullOrEmpty(c.Email))
               .Where(c => !c.Email.ToLower().Contains("contoso"))
               .Take(poolSize)
               .Select(c => new MockDeputyPerson
               {
                   FirstName = c.FirstName,
                   LastName = c.LastName,
                   FullName = c.FirstName + " " + c.LastName,
                   Id = c.Id,
                   IsDeputy = false,
                   Email = c.Email,
                   EmployeeId = c.Authorization!.EmployeeId,
                   IsApproved = false,
                   IsUpdated = false,
                   HasErrors = true,
                   ValidUntil = null,
                   SubType = new() { }
               }).ToListAsync());

            // Random.Next(0) always returns 0, so both checks below are always true. Every person
            // gets one self-copy deputy and the approved state, whatever the seed.
            var rand = new Random(DateTime.UtcNow.Millisecond + DateTime.UtcNow.Second + DateTime.UtcNow.Minute + DateTime.UtcNow.Hour);
            foreach (var person in persons)
            {
                person.Deputies = new List<MockDeputyPerson>();
                var approved = rand.Next(0) == 0;
                if (approved)
                {
                    if (rand.Next(0) == 0)
                    {
                        person.Deputies.Add(new MockDeputyPerson
                        {
                            FullName = person.FirstName + " " + person.LastName,
                            IsDeputy = true,
                            Email = person.Email,
                            EmployeeId = person.EmployeeId,
                            IsApproved = true,
                            IsUpdated = true,
                            HasErrors = false,
                            ValidUntil = null,
                            SubType = new()
                            {
                                Department = "Dispatcher OP 0" + (persons.IndexOf(person) + 1),
                                OriginCompany = "Contoso",
                            },

                        });
                        person.ValidUntil = DateTime.UtcNow.AddYears(1);
                        person.SubType.Department = "Dispatcher OP 1";
                        person.SubType.OriginCompany = "Contoso";
                        person.IsApproved = true;
                        person.IsUpdated = true;
                        person.HasErrors = false;
                    }
                }
            }

            return persons;
        }
        /// <summary>
        /// Returns one page of organizations with a Values dictionary of attribute name to
        /// comma-joined values. Total counts the filtered set before the active-state filter and
        /// paging, so it can exceed the number of rows that active filtering leaves.
        /// </summary>
        public override async Task<DataAccessResult<OrganizationGridInlineDto>> Query(Web.DTO.Core.Organization.Queries.GetOrganizationsGridInLineListQuery dataQuery, List<OrganizationDataAccessLevel>? levels = null)
        {
            var response = new DataAccessResult<OrganizationGridInlineDto>();
            IQueryable<OrganizationEF>? clientQueryable = default;
            // The attribute join keeps only values with no view definition or with the current
            // user's preferred view.
            var viewDefinitionId = await _workContext.GetPreferredViewForCurrentUserAsync<Domain.Entities.Core.Attributes.DataViewDefinition>(DataViewType.Standard);
            clientQueryable = await GetWhereFilter(queryable: FilteredQueryable, dataQuery, levels);
            // These visibility flags are read here but nothing below uses them.
            var costCenterColumnVisible = await _workContext.OrgAttributeColumnVisible(OrganizationEx.CostCenter);
            var contactColunVisibile = await _workContext.OrgAttributeColumnVisible(OrganizationEx.Contact);
            var billingRateColumnVisible = await _workContext.OrgAttributeColumnVisible(OrganizationEx.BillingRate);
            var slaContractsColumnVisible = await _workContext.OrgAttributeColumnVisible(OrganizationEx.SLAContracts);

            try
            {
                // Active filter: null IsActive keeps all rows; true keeps rows never deactivated
                // or deactivated in the future; false keeps rows deactivated at or before now.
                // Skip and Take run after this filter, so paging counts only the matching rows.
                var entities = await (from organization in clientQueryable.WithAllNavigations()
                   
                               .AsNoTracking()
                               .Where(t => (!dataQuery.IsActive.HasValue || (dataQuery.IsActive.Value ? (t.DeactivatedAt == null || t.DeactivatedAt > T.Now) : t.DeactivatedAt <= T.Now)))
                               .Skip(dataQuery.Skip)
                               .Take(dataQuery.Take)
                                      select new OrganizationGridInlineDto
                                      {
                                          Id = organization.Id,
                                          HierarchyLevel = organization.HierarchyLevel,
                                          Type = organization.Type,
                                          Name = organization.Name,
                                          BusinessRegNo = organization.BusinessRegNo,
                                          GlobalLocationNumber = organization.GlobalLocationNumber,
                                          Prefix = organization.Prefix,
                                          ParentOrganization = organization.ParentOrganization == null ? null : new Shared.Common.EntityByNameDTO
                                          {
                                              Id = organization.ParentOrganization.Id,
                                              Name = organization.ParentOrganization.Name,
                                          },
                                          CreatedAt = organization.CreatedAt,
                                          ModifiedAt = organization.ModifiedAt,
                                          DeactivatedAt = organization.DeactivatedAt,
                                          Country = organization.Addresses.Select(c => c.Country).FirstOrDefault() == null ? null : new Shared.Common.EntityByNameDTO
                                          {
                                              Id = organization.Addresses.Select(c => c.Country).FirstOrDefault().Id,
                                              Name = organization.Addresses.Select(c => c.Country).FirstOrDefault().Name,
                                          },
                                      }).ToListAsync();
                // Every DefaultIfEmpty is a left join, so an organization or value row with no
                // typed values still yields one row. Each Skip(0) keeps the collections composable
                // as subqueries. With several typed collections per value row the joins multiply,
                // so the same value can appear more than once before grouping.
                var attributeValuesAggregated = (await (from org in clientQueryable.WithAllNavigations()
                                                       from org_value in org.OrgAttributeValues.Skip(0).DefaultIfEmpty()
                                                       from ov in org_value.OrganizationAttribValuesBool.Skip(0).DefaultIfEmpty()
                                                       from ov_int in org_value.OrganizationAttribValuesInt.Skip(0).DefaultIfEmpty()
                                                       from ov_dec in org_value.OrganizationAttribValuesDecimal.Skip(0).DefaultIfEmpty()
                                                       from ov_date in org_value.OrganizationAttribValuesDate.Skip(0).DefaultIfEmpty()
                                                       from ov_uniqueId in org_value.OrganizationAttribValuesUniqueIdentifier.Skip(0).DefaultIfEmpty()
                                                       from ov_enum in org_value.OrganizationAttribValuesEnum.Skip(0).DefaultIfEmpty()
                                                       from ov_str in org_value.OrganizationAttribValuesString.Skip(0).DefaultIfEmpty()
                                                       where (org_value.DataViewDefinitionID == null || org_value.DataViewDefinitionID == viewDefinitionId)
                                                                                 && org_value.OrgID == org.Id
                                                       select new
                                                       {
                                                           // Takes the first non-empty typed value in the order
                                                           // bool, int, decimal, date, enum, string, unique id;
                                                           // if all are empty the value is null.
                                                           ParentId = org.Id,
                                                           AttributeName = org_value.Name,
                                                           Value = (!string.IsNullOrEmpty(ov.Value) ? ov.Value :
                                                           (!String.IsNullOrEmpty(ov_int.Value) ? ov_int.Value :
                                                           (!String.IsNullOrEmpty(ov_dec.Value) ? ov_dec.Value :
                                                           (!String.IsNullOrEmpty(ov_date.Value) ? ov_date.Value :
                                                           (!String.IsNullOrEmpty(ov_enum.Value) ? ov_enum.Value :
                                                           (!String.IsNullOrEmpty(ov_str.Value) ? ov_str.Value :
                                                           (!String.IsNullOrEmpty(ov_uniqueId.Value) ? ov_uniqueId.Value : null)))))))
                                                       }).ToListAsync())
                                                       .GroupBy(x => new { x.ParentId, x.AttributeName })
                                                       .Select(x => new
                                                       {
                                                           x.Key.ParentId,
                                                           x.Key.AttributeName,
                                                           Value = string.Join(",", x.Select(y => y.Value))
                                                       });
                // Grouping happens in memory after ToListAsync. Values are joined with commas in
                // row order, so a name with two string values and one null gives for example
                // "a,b,".
                if (entities.Any() && attributeValuesAggregated.Any())
                {

                    // ToDictionary throws if one organization yields the same attribute name
                    // twice. That cannot happen here because the grouping key already includes
                    // ParentId and AttributeName. Organizations with no matching values get an
                    // empty dictionary.
                    entities.ForEach(x => x.Values = (from v in attributeValuesAggregated where v.ParentId == x.Id select v)
                        .ToDictionary(k => k.AttributeName, v => v.Value));
                }

                response.Data = entities;
                // This is a second database round trip over the unpaged filtered queryable.
                response.Total = await clientQueryable.CountAsync();
                return response;
            }
            catch (Exception ex)
            {
                // On any exception the response goes back with Data and Total unset and no error
                // message, unlike QueryDeputyCompanies.
                return response;
            }
        }
        /// <summary>
        /// Sorting, filtering and paging run in memory over the generated pool, so skip and take
        /// never reach the database. Total is never set. Errors are returned as a message on the
        /// response rather than thrown.
        /// </summary>
        public async Task<DataAccessResult<MockDeputyCompany>> QueryDeputyCompanies(
            Guid assetId,
            Guid? context,
            string sort,
            string filter,
            int skip,
            int take,
            int _,
            List<OrganizationDataAccessLevel>? levels)
        {
            var response = new DataAccessResult<MockDeputyCompany>();
            try
            {
                var deputies = await GetMockedCompanies(assetId, TEST_POOL_SIZE, levels);
                IQueryable<MockDeputyCompany> query = deputies.AsQueryable();

                query = query.ApplySorting(sort);
                query = query.ApplyFilters(filter);
                query = query.ApplyPaging(skip, take);
                response.Data = query.ToList();
                return response;
            }
            catch (Exception ex)
            {
                response.ForResultWithErrorMessage(ex.Message);
                return response;
            }
        }
        /// <summary>
        /// Builds sample partner companies from up to poolSize active organizations. The sender is
        /// the first access-filtered organization whose name contains "contoso", or a placeholder
        /// text when none exists.
        /// </summary>
        private async Task<List<MockDeputyCompany>> GetMockedCompanies(Guid assetId, int poolSize, List<OrganizationDataAccessLevel>? levels)
        {
            var companies = await GetWhereFilter(FilteredQueryable, new Web.DTO.Core.Organization.Queries.GetOrganizationByListWithIdQuery() { }, levels);
            var ownerCompany = await companies.Where(c => !string.IsNullOrEmpty(c.Name) && c.Name.ToLower().Contains("contoso")).Select(c => c.Name).FirstOrDefaultAsync();
            var deputies = await FilteredQueryable
                .Where(t => t.DeactivatedAt == null || t.DeactivatedAt > T.Now)
                .Take(poolSize)
                .Select(t => t.Name)
                .Select(name => new MockDeputyCompany
                {
                    CompanyName = name,
                    Approved = true,
                    Sender = ownerCompany ?? "No company found"
                })
                .ToListAsync();

            // ApprovedPersonnel equals the row index. NotApprovedPersonnel is random in 0..99;
            // Next(-5, 100) clamped at 0 makes 0 more likely. Only rows with a positive
            // NotApprovedPersonnel lose Approved and get a DeputyStatus. Example: i=10, nap=20
            // gives (10 - 4) / 5 = 1.2, so the status is "10 / 1.2". Row 0 always shows "0 / ?"
            // once nap is positive.
            for (int i = 0; i < deputies.Count; i++)

            {
                deputies[i].ApprovedPersonnel = i;
                deputies[i].NotApprovedPersonnel = Math.Max(0, Random.Shared.Next(-5, 100));
                if (deputies[i].NotApprovedPersonnel > 0)
                {
                    deputies[i].Approved = false;
                    decimal val = 0;
                    decimal ap = deputies[i].ApprovedPersonnel;
                    decimal nap = deputies[i].NotApprovedPersonnel;
                    if (ap > 0)
                    {
                        val = (ap - (nap / 5)) / 5;
                        deputies[i].DeputyStatus = $"{i} / {val}";
                    }
                    else
                    {
                        deputies[i].DeputyStatus = $"{i} / ?";
                    }
                }
            }

            return deputies;
        }
        }
        }
