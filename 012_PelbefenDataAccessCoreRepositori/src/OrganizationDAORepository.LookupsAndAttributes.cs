/*
 * Answers read-only questions about organizations: a code by id, a match by name, ids by type
 * system code, id-to-name dictionaries, typed custom attribute values, an existence check and a
 * billing rate reached through relations. Most methods query _context directly and project single
 * columns. GetOrganizationByName goes through the base GetAllAsync helper, and three methods start
 * from GetEntityRepository instead. Custom attribute rows are keyed by the pair of organization id
 * (ParentId) and attribute definition id (DefinitionId). No method here adds, changes or saves
 * data.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class OrganizationDAORepository : CRUDDAORepository<Organization, OrganizationEF>
    {
        /// <summary>
        /// Returns null when no organization has the id, since FirstOrDefaultAsync yields the
        /// default for string.
        /// </summary>
        public async Task<string> GetOrganizationCode(Guid id)
        {
            return await _context.Organization
                .Where(x => x.Id == id)
                .Select(x => x.Code)
                .FirstOrDefaultAsync();
        }

        public async Task<Organization> GetOrganizationByName(string name)
        {
            // Upper-casing both sides makes the comparison ignore case, so "acme" matches a stored
            // "ACME".
            var query = _context.Organization
                .Where(x => x.Name.ToUpper() == name.ToUpper());

            // An empty DataQuery is handed to the base GetAllAsync, and the first item of its Data
            // is taken, or null when nothing matches.
            return (await base.GetAllAsync(query, new DataQuery())).Data.FirstOrDefault();
        }

        public async Task<List<Guid>> GetOrganizationIdsBySystemTypeCode(Guid code)
        {
            // Filters through the OrganizationType navigation's SystemCode and gives an empty list
            // when no type matches.
            return await _context.Organization
                .Where(x => x.OrganizationType.SystemCode == code)
                .Select(x => x.Id)
                .ToListAsync();
        }

        /// <summary>
        /// Gets dictionary for quick id to name lookup
        /// </summary>
        /// <returns>Dictionary Guid->Name</returns>
        public async Task<Dictionary<Guid, string>> GetOrganizationNameIdDictionary()
        {
            var organizationDict = new Dictionary<Guid, string>();
            var lookupQuery = _context.Organization;

            // Streams every organization row; TryAdd keeps the first name seen for an id, where
            // Add would throw on a repeated key.
            await lookupQuery
                .ForEachAsync(material =>
                {
                    organizationDict.TryAdd(material.Id, material.Name);
                });

            return organizationDict;
        }

        public async Task<bool?> GetOrganizationCustomBitAttributeValue(Guid organizationId, Guid attributeId)
        {
            // The cast to bool? lets a missing row come back as null, distinct from false; a row
            // whose BitValue is null or false yields false, and only true yields true.
            return await _context.OrganizationAttributeValue
                .Where(x => x.ParentId == organizationId && x.DefinitionId == attributeId)
                .Select(x => (bool?)(x.BitValue == true))
                .FirstOrDefaultAsync();
        }

        public async Task<double?> GetOrganizationCustomNumericAttributeValue(Guid organizationId, Guid attributeId)
        {
            // Null results both when no row exists and when the row's NumericValue is null.
            return await _context.OrganizationAttributeValue
                .Where(x => x.ParentId == organizationId && x.DefinitionId == attributeId)
                .Select(x => x.NumericValue)
                .FirstOrDefaultAsync();
        }

        public async Task<List<Guid?>> GetOrganizationCustomDictionaryIdsAttributeValue(Guid organizationId, Guid attributeId)
        {
            // A multi-valued attribute is stored as several rows; rows without a dictionary value
            // are dropped and the rest kept in OrderIndex order, giving an empty list when none
            // remain.
            return await _context.OrganizationAttributeValue
                .Where(x => x.ParentId == organizationId
                            && x.DefinitionId == attributeId
                            && x.DictionaryValueId != null)
                .OrderBy(x => x.OrderIndex)
                .Select(x => x.DictionaryValueId)
                .ToListAsync();
        }

        public async Task<List<string>> GetOrganizationCustomStringListAttributeValue(Guid organizationId, Guid attributeId)
        {
            // Same row layout as the dictionary-id lookup, but collects non-null StringValue
            // entries in OrderIndex order.
            return await _context.OrganizationAttributeValue
                .Where(x => x.ParentId == organizationId
                                && x.DefinitionId == attributeId
                                && x.StringValue != null)
                .OrderBy(x => x.OrderIndex)
                .Select(x => x.StringValue)
                .ToListAsync();
        }

        /// <summary>
        /// Gets dictionary for quick organization id to name lookup
        /// </summary>
        /// <returns>Dictionary Guid->Name</returns>
        public async Task<Dictionary<Guid, string>> GetOrganizationsIdWithNameDictionary()
        {
            var organizationDict = new Dictionary<Guid, string>();
            var lookupQuery = GetEntityRepository();

            await lookupQuery
                .ForEachAsync(organization =>
                {
                    // Interpolating the name turns a null Name into an empty string rather than
                    // storing null.
                    organizationDict.TryAdd(organization.Id, $"{organization.Name}");
                });

            return organizationDict;
        }

        /// <summary>
        /// Gets dictionary for quick organization id to name lookup
        /// </summary>
        /// <returns>Dictionary Guid->Name</returns>
        public async Task<Dictionary<Guid, string>> GetOrganizationsIdWithNameDictionaryByIds(List<Guid> organizationids)
        {
            var organizationDict = new Dictionary<Guid, string>();
            // Ids in the list that have no organization simply don't appear in the result.
            var lookupQuery = GetEntityRepository()
                .Where(x => organizationids.Contains(x.Id));

            await lookupQuery
                .ForEachAsync(organization =>
                {
                    organizationDict.TryAdd(organization.Id, $"{organization.Name}");
                });

            return organizationDict;
        }

        public async Task<bool> ExistsOrganizationWithIdQueryAsync(Guid organizationId)
        {
            var organizations = GetEntityRepository()
                .Where(x => x.Id == organizationId);

            // AnyAsync checks for a matching row without loading the entity.
            return await organizations.AnyAsync();
        }
            /// <summary>
        /// The first contract billing rate related to the organization (the earliest relation);
        /// null when it has none.
        /// </summary>
        public async Task<OrganizationContractBillingRate> GetFirstContractBillingRateForOrganizationId(Guid orgId, DataQuery dataQuery)
        {
            // Relations without a billing rate are skipped, and the one with the earliest
            // CreatedDate supplies the rate.
            var rate = await _context.Set<OrganizationRelationEF>().AsNoTracking()
                .Where(x => x.OrganizationId == orgId && x.OrganizationContractBillingRateId != null)
                .OrderBy(x => x.CreatedDate)
                .Select(x => x.OrganizationContractBillingRate)
                .FirstOrDefaultAsync();

            // Maps the loaded entity to the domain type; a missing rate returns null without
            // calling the mapper.
            return rate == null ? null : mapper.Map<OrganizationContractBillingRate>(rate);
        }
}
}
