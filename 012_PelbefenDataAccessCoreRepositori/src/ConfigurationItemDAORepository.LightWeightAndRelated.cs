/*
 * Reads configuration items for a lightweight list and for navigating from one item to the items
 * connected to it. The lightweight list hands the whole item set to a shared projection helper.
 * The related lookup works directly on the database context: it unions the relationships in which
 * the given item is source or target, filters them in memory, then loads each related item with
 * its type and wraps the list in a DataAccessResult.
 */
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class ConfigurationItemDAORepository : CRUDDAORepository<ConfigurationItem, ConfigurationItemEF>
    {
        /// <summary>
        /// Passes null as the first argument together with the full ConfigurationItems set; shaping
        /// rows into ConfigurationItemListDto is left to the helper.
        /// </summary>
        public virtual async Task<DataAccessResult<ConfigurationItemListDto>> GetAllLightWeightAsync() => await this._daoRepositoryHelper.GetWithProjectionAsync<ConfigurationItemListDto, ConfigurationItem, ConfigurationItemEF, string>(
            null,
            this._dbContext.ConfigurationItems
        );

        #region CI Navigation Enhancement (DaoDesignPlan_CI§3.1)

        /// <summary>
        /// Returns CIs directly connected to the center CI (current page on the query).
        /// This is a method not an sql view because the resultset will likely
        /// be large in later enterprise use cases, so paging and limiting
        /// results make sense to keep performance up.
        /// </summary>
        /// <param name="personId">CI to get the connections for</param>
        /// <returns>The list of related CIs</returns>
        public async Task<DataAccessResult<RelatedConfigurationItemDto>> GetRelatedConfigurationItems(Guid personId)
        {
            // we have to use context here because the GetProject implementation is very limited
            var table = this._dbContext
                .ConfigurationItems
                .Include(ci => ci.CiType)
                .AsNoTracking()
                .AsQueryable();

            // In these relationships the given item is the source, so the related item is the
            // target and the projection below reads TargetedCi.
            var ciRelAsSource = this._dbContext.Relationships
                .AsNoTracking()
                .Where(e => e.SourceId == personId);

            var ciRelAsTarget =  this._dbContext.Relationships
                .AsNoTracking()
                .Where(e => e.TargetId == personId);

            // Union drops rows that are identical in both halves, such as a relationship whose
            // source and target are both the given item.
            var relatedCiQuery = ciRelAsSource
                .Select(rel => new RelatedConfigurationItemDto
                {
                    Id = rel.Id,
                    RelatedCiId = rel.TargetedCi!.Id,
                    RelatedCiName = rel.TargetedCi!.CiName
                })
                .Union(
                    ciRelAsTarget
                    .Select(rel => new RelatedConfigurationItemDto
                    {
                        Id = rel.Id,
                        RelatedCiId = rel.SourcedCi!.Id,
                        RelatedCiName = rel.SourcedCi!.CiName
                    })
                )
                .AsQueryable();

            // Runs the union against the database; the name filter below then works on the loaded
            // list in memory.
            var relatedCis = await relatedCiQuery.ToListAsync();
            // A null name makes the conditional chain yield null, which ?? turns into false, so
            // unnamed items are dropped; upper-casing makes the check case-insensitive, so a name
            // like "Instance of X" is dropped too.
            relatedCis = relatedCis
                .Where(e => !e.RelatedCiName?.ToUpperInvariant().StartsWith("INSTANCE OF") ?? false)
                .ToList();
            // get CIs
            var ciQueries = relatedCis.Select(e => table.Where(ci => ci.Id == e.RelatedCiId).AsEnumerable()).ToList();

            // count indexes ciQueries in step with relatedCis, since ciQueries was built from
            // relatedCis in the same order.
            int count = 0;
            // combine
            var dtos = new List<RelatedConfigurationItemDto>();
            foreach (var rel in relatedCis)
            {
                // Each FirstOrDefault runs its own deferred query, one database round trip per
                // relationship; a related item that is not found is skipped.
                var eff = ciQueries[count].FirstOrDefault();
                if (eff != null)
                {
                    // A fresh Guid replaces the relationship id, so Id here does not identify the
                    // relationship.
                    dtos.Add(
                        new RelatedConfigurationItemDto()
                        {
                            Id = Guid.NewGuid(),
                            RelatedCiId = eff.Id,
                            RelatedCiName = eff.CiName,
                            CiTypeId = eff.CiTypeId,
                            CiTypeName = eff.CiType?.CiTypeName,
                        }
                    );
                }
                count++;
            }

            // All matching items go into one result with no paging applied, and dtos.Count is
            // passed as the count.
            var dbRes = new DataAccessResult<RelatedConfigurationItemDto>(
                dtos.AsQueryable(),
                1,
                dtos.Count,
                100
            );
            return dbRes;
        }
        #endregion
    }
}
