/*
 * Reads and updates attribute definition rows through the EF Core context, on top of a generic
 * CRUD repository for AttributeDefinition and AttributeDefinitionEF. Most list methods narrow
 * _context.AttributeDefinition by module, business object and an optional data type. They then
 * pass that query, with a DataQuery, to the inherited GetAllAsync overload, whose DataAccessResult
 * exposes the Data list the callers use. Single-value lookups project one column and turn EF's
 * default results into null or Guid.Empty, while the bulk setters and the soft removal run as
 * ExecuteUpdateAsync statements. Grid filter and sort expressions for columns with no matching
 * property are given to a DataFilterBuilder from the GetAllAsync override and from
 * GetAllForFormAsync.
 */
using Microsoft.EntityFrameworkCore;
using AutoMapper;
using Kendo.Mvc;
using Microsoft.Data.SqlClient;
using Npgsql;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// The primary constructor passes the context and mapper to the base class, and the same mapper
    /// is used directly by the single-entity lookups below.
    /// </summary>
    public class AttributeDefinitionDAORepository(EntityContext context, IMapper mapper) : CRUDDAORepository<AttributeDefinition, AttributeDefinitionEF>(context, mapper)
    {
        /// <summary>
        /// Supplies the entity set to the base class; GetExternalKeyByName, RemoveAsync and
        /// GetAttributeLabelTranslatedByName also start their queries from it.
        /// </summary>
        protected override DbSet<AttributeDefinitionEF> GetEntityRepository()
        {
            return _context.AttributeDefinition;
        }

        /// <summary>
        /// Only a GetAttributeDefinitionListQuery narrows the set here; any other DataQuery leaves
        /// the query over the whole table before it reaches the base overload.
        /// </summary>
        public override Task<DataAccessResult<AttributeDefinition>> GetAllAsync(DataQuery dataQuery)
        {
            var results = _context.AttributeDefinition.AsQueryable();

            // Check if custom filter (e.g. Module, BusinessObject, DataType and IsUnique)
            if (dataQuery is GetAttributeDefinitionListQuery productCategoryFilter)
            {
                // Module and business object are always matched when the list query is used, so a
                // query that leaves them at their default values matches only rows holding those
                // values.
                results = results.Where(x => x.Module == productCategoryFilter.Module && x.BusinessObject == productCategoryFilter.BusinessObject);

                // The filter carries the data type as an int, so the enum column is cast for the
                // comparison; for example DataType = 3 keeps only rows whose enum value is 3.
                if (productCategoryFilter.DataType.HasValue)
                    results = results.Where(x => (int)x.DataType == productCategoryFilter.DataType.Value);

                if (productCategoryFilter.IsUnique.HasValue)
                    results = results.Where(x => x.Unique == productCategoryFilter.IsUnique.Value);

                // This is given dataQuery.DataSourceRequest rather than results, and it runs
                // before the same dataQuery reaches GetAllAsync below.
                ApplyFilterAndSorts(dataQuery);
            }

            return GetAllAsync(results, dataQuery);
        }

        /// <summary>
        /// Registers the custom filter and sort providers for grid columns that need a hand-built
        /// expression, then applies them to the request in the data query.
        /// </summary>
        private void ApplyFilterAndSorts(DataQuery dataQuery)
        {
            new DataFilterBuilder<AttributeDefinitionEF>()

                //Filter provider <- You can specify filters on data here. iterate over descriptor and apply expression that should be executed by entity framework.
                .AddFilterProvider(GetFilterExpression)

                //Sort provider -> You can specify sorts on data here. iterate over descriptor and apply expression that should be executed by entity framework.
                .AddSortProvider(GetSortExpression)

                //Apply methods on inputs.
                .BuildAndApply(dataQuery.DataSourceRequest);
        }

        /// <summary>
        /// Unlike the override, this matches module and business object from plain arguments and
        /// adds no other filters.
        /// </summary>
        public Task<DataAccessResult<AttributeDefinition>> GetAllAsync(int module, int businessObject, DataQuery dataQuery)
        {
            var results = _context.AttributeDefinition.Where(x => x.Module == module && x.BusinessObject == businessObject);
            return GetAllAsync(results, dataQuery);
        }

        public Task<DataAccessResult<AttributeDefinition>> GetAllUserDefinedAsync(DataQuery dataQuery)
        {
            var results = _context.AttributeDefinition.Where(x => x.UserDefined);
            return GetAllAsync(results, dataQuery);
        }

        /// <summary>
        /// Keeps rows for the given business object whose data type is in dataTypes, which EF turns
        /// into an IN list; an empty list matches no rows.
        /// </summary>
        public Task<DataAccessResult<AttributeDefinition>> GetForTypeAndBusinessObjectAsync(BusinessObjectType businessObject, List<AttributeDataType> dataTypes, DataQuery dataQuery)
        {
            var results = _context.AttributeDefinition.Where(x => x.BusinessObject == (int)businessObject && dataTypes.Contains(x.DataType));
            return GetAllAsync(results, dataQuery);
        }

        /// <summary>
        /// Loads the CMDB configuration-item attributes that are available for forms, then appends
        /// the two system attributes looked up by code.
        /// </summary>
        public async Task<List<AttributeDefinition>> GetAllForConfigurationItemAsync(DataQuery dataQuery)
        {
            var result = await GetAllAsync(_context.AttributeDefinition.Where(x => x.Module == (int)MHModule.CMDB && x.BusinessObject == (int)BusinessObjectType.ConfigurationItem && x.AvailableForForm == true), dataQuery);
            var ciAttributes = result.Data;

            // These are appended after the query result without checking whether the query already
            // returned them, and each lookup is a separate database round trip.
            ciAttributes.Add(await GetBySystemCode(SystemAttributeCode.AssetOrganizationalStructure));
            ciAttributes.Add(await GetBySystemCode(SystemAttributeCode.CIRelationMapper));

            return ciAttributes;
        }

        public async Task<DataAccessResult<AttributeDefinition>> GetAllForFormAsync(Guid formId, DataQuery dataQuery)
        {
            // First round trip: collects the ids of the attributes linked to the given form, which
            // then limit the main query through Contains.
            var attributeIds = await _context.FormAttribute.Where(x => x.Form.Id == formId).Select(x => x.Attribute.Id).ToListAsync();

            IQueryable<AttributeDefinitionEF> results;
            results = _context.AttributeDefinition;
            results = results.Where(x => attributeIds.Contains(x.Id));

            // Mirrors the override's list-query filter but has no IsUnique condition.
            if (dataQuery is GetAttributeDefinitionListQuery productCategoryFilter)
            {
                results = results.Where(x => x.Module == productCategoryFilter.Module);
                results = results.Where(x => x.BusinessObject == productCategoryFilter.BusinessObject);
                if (productCategoryFilter.DataType.HasValue)
                    results = results.Where(x => (int)x.DataType == productCategoryFilter.DataType.Value);

                ApplyFilterAndSorts(dataQuery);
            }

            return await GetAllAsync(results, dataQuery);
        }

        public Task<DataAccessResult<AttributeDefinition>> GetAllAsNoTrackingAsync(int module, int businessObject, DataQuery dataQuery)
        {
            // AsNoTracking keeps EF from tracking the loaded entities, so changes made to them are
            // not picked up by a later SaveChanges on this context.
            var results = _context.AttributeDefinition.Where(x => x.Module == module && x.BusinessObject == businessObject && x.AvailableForForm == true).AsNoTracking();
            return GetAllAsync(results, dataQuery);
        }


        /// <summary>
        /// System attributes are those that are not user-defined and carry a system code; a fresh
        /// DataQuery is passed because callers supply none.
        /// </summary>
        public Task<DataAccessResult<AttributeDefinition>> GetAllSystemAttributes()
        {
            IQueryable<AttributeDefinitionEF> results = _context.AttributeDefinition;
            results = results.Where(x => x.UserDefined == false && x.SystemAttributeCode != null);
            return GetAllAsync(results, new DataQuery());
        }

        public Task<DataAccessResult<AttributeDefinition>> GetAllIssueAttributes(int? dataType, DataQuery dataQuery)
        {
            // Each of the per-object methods below follows the same pattern: a fixed module and
            // business object, plus an exact data-type match only when dataType has a value.
            IQueryable<AttributeDefinitionEF> results = _context.AttributeDefinition.Where(x => x.Module == (int)MHModule.HelpDesk && x.BusinessObject == (int)BusinessObjectType.Issue);

            if (dataType.HasValue)
                results = results.Where(x => (int)x.DataType == dataType);

            return GetAllAsync(results, dataQuery);
        }
        public Task<DataAccessResult<AttributeDefinition>> GetAllKnowledgeBasePostAttributes(int? dataType, DataQuery dataQuery)
        {
            IQueryable<AttributeDefinitionEF> results = _context.AttributeDefinition.Where(x => x.Module == (int)MHModule.HelpDesk && x.BusinessObject == (int)BusinessObjectType.KnowledgeBasePost);

            if (dataType.HasValue)
                results = results.Where(x => (int)x.DataType == dataType);

            return GetAllAsync(results, dataQuery);
        }

        public Task<DataAccessResult<AttributeDefinition>> GetAllIssueAttributesWithoutNotVisibleOutsideForm(int? dataType, DataQuery dataQuery)
        {
            // Same as GetAllIssueAttributes, but drops attributes whose IsVisibleOutsideForm flag
            // is false.
            IQueryable<AttributeDefinitionEF> results = _context.AttributeDefinition.Where(x => x.Module == (int)MHModule.HelpDesk && x.BusinessObject == (int)BusinessObjectType.Issue && x.IsVisibleOutsideForm);

            if (dataType.HasValue)
                results = results.Where(x => (int)x.DataType == dataType);

            return GetAllAsync(results, dataQuery);
        }

        public Task<DataAccessResult<AttributeDefinition>> GetAllCIAttributes(int? dataType, DataQuery dataQuery)
        {
            IQueryable<AttributeDefinitionEF> results = _context.AttributeDefinition.Where(x => x.Module == (int)MHModule.CMDB && x.BusinessObject == (int)BusinessObjectType.ConfigurationItem);

            if (dataType.HasValue)
                results = results.Where(x => (int)x.DataType == dataType);

            return GetAllAsync(results, dataQuery);
        }
        public Task<DataAccessResult<AttributeDefinition>> GetAllAssetAttributes(int? dataType, DataQuery dataQuery)
        {
            IQueryable<AttributeDefinitionEF> results = _context.AttributeDefinition.Where(x => x.Module == (int)MHModule.CMDB && x.BusinessObject == (int)BusinessObjectType.Asset);

            if (dataType.HasValue)
                results = results.Where(x => (int)x.DataType == dataType);

            return GetAllAsync(results, dataQuery);
        }

        public Task<DataAccessResult<AttributeDefinition>> GetAllDocumentAttributes(int? dataType, DataQuery dataQuery)
        {
            IQueryable<AttributeDefinitionEF> results = _context.AttributeDefinition.Where(x => x.Module == (int)MHModule.DocumentManagement && x.BusinessObject == (int)BusinessObjectType.Document);

            if (dataType.HasValue)
                results = results.Where(x => (int)x.DataType == dataType);

            return GetAllAsync(results, dataQuery);
        }
        public Task<DataAccessResult<AttributeDefinition>> GetAllPersonAttributes()
        {
            var module = (int)MHModule.Structures;
            var businessObject = (int)BusinessObjectType.Person;

            IQueryable<AttributeDefinitionEF> results = _context.AttributeDefinition;
            results = results.Where(x => x.Module == module && x.BusinessObject == businessObject);

            return GetAllAsync(results, new DataQuery());
        }

        public Task<DataAccessResult<AttributeDefinition>> GetAllLocationStructureAttributes()
        {
            var module = (int)MHModule.Structures;
            var businessObject = (int)BusinessObjectType.LocationStructure;

            IQueryable<AttributeDefinitionEF> results = _context.AttributeDefinition;
            results = results.Where(x => x.Module == module && x.BusinessObject == businessObject);

            return GetAllAsync(results, new DataQuery());
        }

        /// <summary>
        /// Same filter as the parameterless overload plus an exact name match, so the Data list
        /// holds zero or more entries with that name.
        /// </summary>
        public Task<DataAccessResult<AttributeDefinition>> GetAllPersonAttributes(string name)
        {
            var module = (int)MHModule.Structures;
            var businessObject = (int)BusinessObjectType.Person;

            IQueryable<AttributeDefinitionEF> results = _context.AttributeDefinition;
            results = results.Where(x => x.Module == module && x.BusinessObject == businessObject && x.Name == name);

            return GetAllAsync(results, new DataQuery());
        }

        public Task<DataAccessResult<AttributeDefinition>> GetAllCIRelationAttributes(int? dataType, DataQuery dataQuery)
        {
            IQueryable<AttributeDefinitionEF> results = _context.AttributeDefinition.Where(x => x.Module == (int)MHModule.CMDB && x.BusinessObject == (int)BusinessObjectType.CIRelation);

            if (dataType.HasValue)
                results = results.Where(x => (int)x.DataType == dataType);

            return GetAllAsync(results, dataQuery);
        }

        public Task<DataAccessResult<AttributeDefinition>> GetAllAgentAttributes(int? dataType, DataQuery dataQuery)
        {
            IQueryable<AttributeDefinitionEF> results = _context.AttributeDefinition.Where(x => x.Module == (int)MHModule.AssetManagement && x.BusinessObject == (int)BusinessObjectType.Agent);

            if (dataType.HasValue)
                results = results.Where(x => (int)x.DataType == dataType);

            return GetAllAsync(results, dataQuery);
        }

        /// <summary>
        /// Custom asset attributes are identified by having no system code; only their names are
        /// loaded.
        /// </summary>
        public async Task<List<string>> GetCustomAssetAttributeNames()
        {
            return await _context.AttributeDefinition.Where(x => x.Module == (int)MHModule.CMDB && x.BusinessObject == (int)BusinessObjectType.Asset && x.SystemAttributeCode.HasValue == false).Select(x => x.Name).ToListAsync();
        }

        /// <summary>
        /// Checks the name against every attribute definition, whatever its module or business
        /// object.
        /// </summary>
        public Task<bool> ExistsCIAttributeNameAsync(string name)
        {
            return _context.AttributeDefinition.AnyAsync(a => a.Name == name);
        }

        public async Task<bool> ExistsBySystemCode(Guid code)
        {
            return await _context.AttributeDefinition.AnyAsync(x => x.SystemAttributeCode != null && x.SystemAttributeCode == code);
        }

        /// <summary>
        /// FirstOrDefaultAsync yields Guid.Empty when no row matches, and that is returned as null;
        /// a row whose id is Guid.Empty would also come back as null.
        /// </summary>
        public async Task<Guid?> GetAttributeIdBySystemCode(Guid v)
        {
            var result = await _context.AttributeDefinition.Where(x => x.SystemAttributeCode == v).Select(x => x.Id).FirstOrDefaultAsync();
            return result == default(Guid) ? default(Guid?) : result;
        }

        public async Task<List<Guid>> GetAttributeIdsBySystemCode(Guid v)
        {
            return await _context.AttributeDefinition.Where(x => x.SystemAttributeCode == v).Select(x => x.Id).ToListAsync();
        }

        /// <summary>
        /// Returns null when no attribute has the code or its external key is null.
        /// </summary>
        public async Task<string> GetAttributeExternalKeyBySystemCode(Guid v)
        {
            return await _context.AttributeDefinition.Where(x => x.SystemAttributeCode == v).Select(x => x.ExternalKey).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Returns Guid.Empty, not null, when no key is found or the key does not parse;
        /// Guid.TryParse returns false for null, so a missing key takes the same path.
        /// </summary>
        public async Task<Guid?> GetAttributeExternalKeyAsGuidBySystemCode(Guid v)
        {
            var externalKey = await GetAttributeExternalKeyBySystemCode(v);

            if (Guid.TryParse(externalKey, out Guid attributeId))
            {
                return attributeId;
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Same empty-to-null conversion as GetAttributeIdBySystemCode, keyed by name; with
        /// duplicate names the row chosen is whichever the database returns first.
        /// </summary>
        public async Task<Guid?> GetAttributeIdByName(string attributeName)
        {
            var result = await _context.AttributeDefinition.Where(x => x.Name == attributeName).Select(x => x.Id).FirstOrDefaultAsync();
            return result == default(Guid) ? default(Guid?) : result;
        }

        public async Task<string> GetAttributeNameById(Guid attributeId)
        {
            return await _context.AttributeDefinition.Where(x => x.Id == attributeId).Select(x => x.Name).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Null both when the id does not exist and when the attribute has no dictionary.
        /// </summary>
        public async Task<Guid?> GetAttributeDictionaryId(Guid id)
        {
            return await _context.AttributeDefinition.Where(x => x.Id == id).Select(x => x.DictionaryDefinitionId).FirstOrDefaultAsync();
        }

        /// <summary>
        /// The projected value is already nullable, so a missing row or a null code gives null, and
        /// a stored Guid.Empty code is also turned into null.
        /// </summary>
        public async Task<Guid?> GetAttributeSystemCode(Guid id)
        {
            var result = await _context.AttributeDefinition.Where(x => x.Id == id).Select(x => x.SystemAttributeCode).FirstOrDefaultAsync();
            return result == default(Guid) ? default(Guid?) : result;
        }


        /// <summary>
        /// Builds an id-to-name map of every attribute sharing the system code; no match gives an
        /// empty dictionary.
        /// </summary>
        public async Task<Dictionary<Guid, string>> GetAttributeIdsWithNameBySystemCode(Guid v)
        {
            return await _context.AttributeDefinition
                .Where(x => x.SystemAttributeCode == v)
                .ToDictionaryAsync(x => x.Id, x => x.Name);
        }

        /// <summary>
        /// Only a system-coded, non-user-defined attribute blocks deletion; an id that does not
        /// exist also returns true.
        /// </summary>
        public async Task<bool> CanDelete(Guid id)
        {
            return !await _context.AttributeDefinition.AnyAsync(x => x.Id == id && x.SystemAttributeCode.HasValue && !x.UserDefined);
        }
        /// <summary>
        /// When no row matches, the result is the enum's default value, so a missing attribute
        /// cannot be told apart from one of that data type.
        /// </summary>
        public async Task<AttributeDataType> GetAttributeDataType(Guid id)
        {
            return await _context.AttributeDefinition.Where(x => x.Id == id).Select(x => x.DataType).FirstOrDefaultAsync();
        }

        /// <summary>
        /// Get attribute by SystemAttributeCode
        /// </summary>
        /// <param name="systemCode"></param>
        /// <returns></returns>
        public async Task<AttributeDefinition> GetBySystemCode(Guid systemCode)
        {
            // Label entries are included so the mapped attribute carries its translations; with
            // several rows sharing the code, the first one returned wins.
            var entityEF = await _context.AttributeDefinition.Include(x => x.Label.Entries)
                .FirstOrDefaultAsync(x => x.SystemAttributeCode == systemCode);
            return mapper.Map<AttributeDefinition>(entityEF);
        }

        /// <summary>
        /// Get system attribute by SystemAttributeCode
        /// </summary>
        /// <param name="systemCode"></param>
        /// <returns></returns>
        public async Task<AttributeDefinition> GetSystemAttributeBySystemCode(Guid systemCode)
        {
            // Same as GetBySystemCode but skips user-defined rows that reuse a system code.
            var entityEF = await _context.AttributeDefinition.Include(x => x.Label.Entries)
                .FirstOrDefaultAsync(x => x.SystemAttributeCode == systemCode && !x.UserDefined);
            return mapper.Map<AttributeDefinition>(entityEF);
        }

        /// <summary>
        /// Get attribute by name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public async Task<AttributeDefinition> GetByName(string name)
        {
            var entityEF = await _context.AttributeDefinition.Include(x => x.Label.Entries)
                .FirstOrDefaultAsync(x => x.Name == name);
            return mapper.Map<AttributeDefinition>(entityEF);
        }
        /// <summary>
        /// Interal query without include to keep to performance and get translated values will be handle by CRUDDEORepository
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<AttributeDefinition> GetAsNoTranckingAsync(Guid id)
        {
            // Neither Label nor its entries are loaded here, so the mapped result has no
            // translation data from this query.
            var entityEF = await _context.AttributeDefinition.AsNoTracking()
                .FirstOrDefaultAsync(x => x.Id == id);
            return mapper.Map<AttributeDefinition>(entityEF);
        }
        /// <summary>
        /// Interal query without include to keep to performance and get translated values will be handle by CRUDDEORepository
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public async Task<AttributeDefinition> GetBySystemCodeAsNoTrackingAsync(Guid code)
        {
            var entityEF = await _context.AttributeDefinition.AsNoTracking()
                .FirstOrDefaultAsync(x => x.SystemAttributeCode == code);
            return mapper.Map<AttributeDefinition>(entityEF);
        }

        /// <summary>
        /// Get contact attribute by name
        /// </summary>
        /// <param name="name">The name of the contact attribute to look up</param>
        /// <returns>The contact attribute </returns>
        public async Task<AttributeDefinition> GetContactAttribute(string name)
        {
            // Filter the contact attributes by name
            var module = (int)MHModule.Structures;
            // Contact attributes live under the Structures module, like the person and
            // location-structure attributes above.
            var businessObject = (int)BusinessObjectType.Contact;

            IQueryable<AttributeDefinitionEF> results = _context.AttributeDefinition;
            results = results.Where(x => x.Module == module && x.BusinessObject == businessObject && x.Name == name);

            // Return the first result or null if not found
            return (await GetAllAsync(results, new DataQuery())).Data.FirstOrDefault();
        }


        /// <summary>
        /// Runs synchronously and projects only ExternalKey and Name, so no full entity is loaded.
        /// </summary>
        public string GetExternalKeyByName(string name)
        {
            var result = GetEntityRepository().Select(x => new { ExternalKey = x.ExternalKey, x.Name }).FirstOrDefault(x => x.Name == name);
            // A missing name throws, but a found row with a null ExternalKey is returned as null;
            // the null-forgiving operator only silences the compiler.
            if (result == null)
                throw new Exception($"Attribute '{name}' was not found");

            return result.ExternalKey!;
        }

        /// <summary>
        /// Turns the key into a Guid and throws in three distinct cases: name not found, key null,
        /// or key not in GUID form.
        /// </summary>
        public Guid GetExternalKeyByNameAsGuid(string name)
        {
            var ext = GetExternalKeyByName(name);
            if (ext == null)
                throw new Exception("ExternalKey was null");

            if (!Guid.TryParse(ext, out var result))
                throw new Exception("ExternalKey must be a GUID!");

            return result;
        }

        public async Task SetAvailableForForm(Guid attributeCode, bool v)
        {
            // ExecuteUpdateAsync issues one UPDATE for every row with that system code, without
            // loading entities, so already tracked instances keep their old flag.
            await _context.AttributeDefinition.Where(x => x.SystemAttributeCode == attributeCode).ExecuteUpdateAsync(x => x.SetProperty(p => p.AvailableForForm, v));
        }

        public async Task SetIsVisibleOutsideForm(bool v, params Guid[] attributeIds)
        {
            // Updates every listed id in one statement; with no ids the filter matches no rows and
            // nothing changes.
            await _context.AttributeDefinition.Where(x => attributeIds.Contains(x.Id)).ExecuteUpdateAsync(x => x.SetProperty(x => x.IsVisibleOutsideForm, v));
        }

        public async Task<int> RemoveAsync(Guid attributeId, Guid? userIdentityId)
        {
            // Soft removal: the row stays and is stamped with the current UTC time and the user,
            // which may be null; the return value is the affected row count, so 0 means the id was
            // not found.
            return await GetEntityRepository().Where(x => x.Id == attributeId).ExecuteUpdateAsync(x => x.SetProperty(p => p.RemovedDate, DateTime.UtcNow).SetProperty(p => p.RemovedByUserId, userIdentityId));
        }

        /// <summary>
        /// Both members compare case-insensitively by upper-casing both sides, so the value "net"
        /// matches "Network".
        /// </summary>
        private Expression<Func<AttributeDefinitionEF, bool>>? GetFilterExpression(FilterDescriptor descriptor)
        {
            if (descriptor.Member == "DictionaryDefinitionName")
                return attr => attr.DictionaryDefinition!.Name.ToUpper().Contains(descriptor.Value!.ToString()!.ToUpper());

            // Uses the first label entry in the user's language taken from the context; other
            // languages are not searched.
            if (descriptor.Member == "LabelTranslated")
                return attr => attr.Label.Entries.FirstOrDefault(x => x.LanguageCode == _context.UserLanguage).Text.ToUpper().Contains(descriptor.Value!.ToString()!.ToUpper());

            // Null for every other member name, so only these two columns get a custom filter from
            // this method.
            return null;
        }

        private Expression<Func<AttributeDefinitionEF, object>>? GetSortExpression(SortDescriptor descriptor)
        {
            // Rows without a dictionary sort as an empty string.
            if (descriptor.Member == "DictionaryDefinitionName")
                return attr => attr.DictionaryDefinitionId.HasValue ? attr.DictionaryDefinition.Name : "";

            // The display-name column is sorted by the underlying enum value, not by display text.
            if (descriptor.Member == "DataTypeDisplayName")
                return attr => attr.DataType;

            if (descriptor.Member == "LabelTranslated")
                return attr => attr.Label.Entries.FirstOrDefault(x => x.LanguageCode == _context.UserLanguage).Text;

            return null;
        }

        public async Task<string> GetAttributeLabelTranslatedByName(string name)
        {
            // Only matches the exact name; the data query is told to bring Label and Label.Entries
            // so the translation is available.
            var repo = GetEntityRepository().Where(x => x.Name == name);
            var dataQuery = new DataQuery();
            dataQuery.AddWith("Label");
            dataQuery.AddWith("Label.Entries");

            // Falls back to the name itself when no attribute matches, it has no label, or the
            // label has no text for the user's language.
            return (await GetAllAsync(repo, dataQuery)).Data.FirstOrDefault()?.Label?.GetText(_context.UserLanguage) ?? name;
        }
    }

}
