/*
 * Reads contract billing rates through the EF context, on top of the generic CRUD base, which
 * reaches the rate table through GetEntityRepository. Rates are tied to organizations by relation
 * rows. Each organization-scoped method goes through those rows to group rates per organization,
 * to pick one rate or one rounding value, to limit a grid to one organization, or to leave out
 * rates that are already linked. The two list methods start from CreateBaseQueryForGetAll, add
 * their relation filter, and then run the caller's DataQuery for the rows and a separate count
 * query for the total. Results are projected into domain objects or DTOs inside the database
 * query.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Shared.Organization;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRate;
using Pelbefen.Web.DTO.Core.OrganizationContractBillingRate.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Extensions;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class OrganizationContractBillingRateRepository
        : CRUDDAORepository<OrganizationContractBillingRate, OrganizationContractBillingRateEF>
    {
        public OrganizationContractBillingRateRepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Gives the base class the rate table; the two list methods here also start from this set.
        /// </summary>
        protected override DbSet<OrganizationContractBillingRateEF> GetEntityRepository()
        {
            return _context.OrganizationContractBillingRate;
        }

        /// <summary>
        /// Groups the matching rates by organization Id. The kind-and-period test appears twice.
        /// The outer Where drops organizations with no matching relation, so no key maps to an
        /// empty list, and the inner Where keeps only the matching relations in each list. For
        /// example, an organization with three relations where one rate matches both kind and
        /// period appears with a one-element list, and an organization with no match is absent.
        /// Name and HourlyBillingRounding are not copied into the results.
        /// </summary>
        public async Task<Dictionary<Guid, List<OrganizationContractBillingRate>>> GetOrganizationContractBillingRateDictionaryByKind(OrganizationContractBillingKind kind, OrganizationContractBillingPeriod period)
        {
            return await _context.Organization
                .Where(x => x.OrganizationRelationOrganization.Any(x => x.OrganizationContractBillingRateId != null && x.OrganizationContractBillingRate.BillingKind == (int)kind && x.OrganizationContractBillingRate.BillingPeriod == (int)period))
                .Select(x => new
                {
                    x.Id,
                    OrganizationContractBillingRates = x.OrganizationRelationOrganization
                        .Where(x => x.OrganizationContractBillingRateId != null && x.OrganizationContractBillingRate.BillingKind == (int)kind && x.OrganizationContractBillingRate.BillingPeriod == (int)period)
                        .Select(x => new OrganizationContractBillingRate()
                        {
                            Id = x.OrganizationContractBillingRate.Id,
                            BillingKind = x.OrganizationContractBillingRate.BillingKind,
                            BillingPeriod = x.OrganizationContractBillingRate.BillingPeriod,
                            SubscriptionAmount = x.OrganizationContractBillingRate.SubscriptionAmount,
                            HourlyAmount = x.OrganizationContractBillingRate.HourlyAmount,
                            HourlyAmountOvertime = x.OrganizationContractBillingRate.HourlyAmountOvertime,
                            HoursLimit = x.OrganizationContractBillingRate.HoursLimit,
                            SubscriptionHoursLimit = x.OrganizationContractBillingRate.SubscriptionHoursLimit,
                            UnitDurationInMinutes = x.OrganizationContractBillingRate.UnitDurationInMinutes
                        })
                        .ToList()
                })
                .ToDictionaryAsync(x => x.Id, x => x.OrganizationContractBillingRates);
        }


        /// <summary>
        /// Returns the rate of one of the organization's relations whose rate has the given kind,
        /// whatever its period. No order is applied, so with several matches the database decides
        /// which one comes back, and with none the result is null. Name, HourlyBillingRounding and
        /// UnitDurationInMinutes keep their default values in the returned object.
        /// </summary>
        public async Task<OrganizationContractBillingRate> GetFirstOrganizationContractBillingRateByKind(Guid organizationId, OrganizationContractBillingKind kind)
        {
            return await _context.OrganizationRelation
                .Include(x => x.OrganizationContractBillingRate)
                .Where(x => x.OrganizationId == organizationId && x.OrganizationContractBillingRate.BillingKind == (int)kind)
                .Select(x => new OrganizationContractBillingRate()
                {
                    Id = x.OrganizationContractBillingRate.Id,
                    BillingKind = x.OrganizationContractBillingRate.BillingKind,
                    BillingPeriod = x.OrganizationContractBillingRate.BillingPeriod,
                    SubscriptionAmount = x.OrganizationContractBillingRate.SubscriptionAmount,
                    HourlyAmount = x.OrganizationContractBillingRate.HourlyAmount,
                    HourlyAmountOvertime = x.OrganizationContractBillingRate.HourlyAmountOvertime,
                    HoursLimit = x.OrganizationContractBillingRate.HoursLimit,
                    SubscriptionHoursLimit = x.OrganizationContractBillingRate.SubscriptionHoursLimit
                })
                .FirstOrDefaultAsync();
        }

        /// <summary>
        /// Lists rates for an inline grid, optionally limited to one organization, with every field
        /// that the DTO carries, including rounding and unit duration.
        /// </summary>
        public async Task<DataAccessResult<OrganizationContractBillingRateGridInlineDto>> GetAllForGrid(GetOrganizationContractBillingRateGridInlineListQuery dataQuery)
        {
            var query = await CreateBaseQueryForGetAll(dataQuery);

            // With an organization Id, keeps only rates that at least one relation of that
            // organization points to; without an Id, every rate stays in the query.
            if (dataQuery.OrganizationId != null)
            {
                query = query.Where(x => _context.OrganizationRelation.Any(rel =>
                        rel.OrganizationId == dataQuery.OrganizationId.Value &&
                        rel.OrganizationContractBillingRateId == (Guid?)x.Id
                ));
            }


            var data = await query.ApplyDataQuery(dataQuery)
                .Select(x => new OrganizationContractBillingRateGridInlineDto()
                {
                    Id = x.Id,
                    Name = x.Name,
                    BillingKind = x.BillingKind,
                    BillingPeriod = x.BillingPeriod,
                    SubscriptionAmount = x.SubscriptionAmount,
                    HourlyAmount = x.HourlyAmount,
                    HourlyAmountOvertime = x.HourlyAmountOvertime,
                    HoursLimit = x.HoursLimit,
                    SubscriptionHoursLimit = x.SubscriptionHoursLimit,
                    HourlyBillingRounding = x.HourlyBillingRounding,
                    UnitDurationInMinutes = x.UnitDurationInMinutes
                })
                .ToListAsync();

            var dataAccessResult = new DataAccessResult<OrganizationContractBillingRateGridInlineDto>(data);
            // The total is counted on the relation-filtered query with the request's sorts,
            // filters and includes but without ApplyDataQuery, so it can be larger than the number
            // of rows in data. A null DataSourceRequest passes null sorts and filters on to these
            // calls.
            dataAccessResult.SetTotalCount(
                await query.ApplySorts(dataQuery.DataSourceRequest?.Sorts)
                    .ApplyFilter(dataQuery.DataSourceRequest?.Filters)
                    .ApplyIncludes(dataQuery.With)
                    .CountAsync());

            return dataAccessResult;
        }

        /// <summary>
        /// Lists rates that none of the given organizations is already linked to through a relation
        /// row.
        /// </summary>
        public async Task<DataAccessResult<OrganizationContractBillingRateDto>> GetAllAvailableToOrganizations(GetOrganizationContractBillingRateListQuery dataQuery)
        {
            var query = await CreateBaseQueryForGetAll(dataQuery);

            // A null or empty Ids list skips the exclusion, so every rate is returned. For
            // example, with Ids {A, B} and rate R linked to B, R is left out even though A has no
            // link to it.
            if (dataQuery.OrganizationIds != null && dataQuery.OrganizationIds.Count > 0)
            {
                query = query.Where(x => !_context.OrganizationRelation.Any(rel =>
                        dataQuery.OrganizationIds.Contains(rel.OrganizationId.Value) && rel.OrganizationContractBillingRateId == (Guid?)x.Id));
            }

            // This DTO has no HourlyBillingRounding or UnitDurationInMinutes, unlike the grid DTO,
            // so those fields are not read here.
            var data = await query.ApplyDataQuery(dataQuery)
                .Select(x => new OrganizationContractBillingRateDto()
                {
                    Id = x.Id,
                    Name = x.Name,
                    BillingKind = x.BillingKind,
                    BillingPeriod = x.BillingPeriod,
                    SubscriptionAmount = x.SubscriptionAmount,
                    HourlyAmount = x.HourlyAmount,
                    HourlyAmountOvertime = x.HourlyAmountOvertime,
                    HoursLimit = x.HoursLimit,
                    SubscriptionHoursLimit = x.SubscriptionHoursLimit
                }).ToListAsync();

            var dataAccessResult = new DataAccessResult<OrganizationContractBillingRateDto>(data);
            dataAccessResult.SetTotalCount(
                await query.ApplySorts(dataQuery.DataSourceRequest?.Sorts)
                    .ApplyFilter(dataQuery.DataSourceRequest?.Filters)
                    .ApplyIncludes(dataQuery.With)
                    .CountAsync());

            return dataAccessResult;
        }

        /// <summary>
        /// Returns the whole rate table as an IQueryable; both list methods narrow and run it
        /// afterwards.
        /// </summary>
        private async Task<IQueryable<OrganizationContractBillingRateEF>> CreateBaseQueryForGetAll(DataQuery dataQuery)
        {
            await _context.FormAttribute.Select(c => c.Attribute).ToListAsync();
            return GetEntityRepository();
        }

        /// <summary>
        /// Takes the first of the organization's relations that has a rate and returns that rate's
        /// rounding. The result is null when the organization has no such relation or when the
        /// value itself is null. With several rated relations, no order decides which one is used.
        /// </summary>
        public async Task<TimeSpan?> GetFirstHourlyBillingRoundedForOrganization(Guid organizationId)
        {
            return await _context.OrganizationRelation
                .Where(x => x.OrganizationId == organizationId && x.OrganizationContractBillingRateId != null)
                .Select(x => x.OrganizationContractBillingRate.HourlyBillingRounding)
                .FirstOrDefaultAsync();
        }

    }
}
