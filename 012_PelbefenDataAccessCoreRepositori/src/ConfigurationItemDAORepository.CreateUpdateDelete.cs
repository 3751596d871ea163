using System.Linq.Expressions;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;

namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// Repository for performing data access operations related to ConfigurationItemEF entities.
/// Extends the generic CRUDDAORepository and adds configuration item-specific logic.
/// </summary>
public partial class ConfigurationItemDAORepository
    : CRUDDAORepository<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem, ConfigurationItemEF>
{
    /// <summary>
    /// Retrieves all configuration items that have a deployment date, filtered by the data query
    /// and the given access levels.
    /// </summary>
    /// <param name="dataQuery">
    /// An object that contains paging, sorting, and filtering information.
    /// </param>
    /// <param name="userId">
    /// An optional user ID used for data access control.
    /// </param>
    /// <param name="accessLevel">The access levels used to restrict the queried organizations.</param>
    /// <returns>A DataAccessResult containing the configuration items with their deployment dates.</returns>
    public async Task<DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItemForReportMetrics>>
        GetConfigurationItemsWithDeploymentDate(DataQuery dataQuery, Guid? userId,
            List<ConfigurationItemDataAccessLevel> accessLevel)
    {
        int module = 1;
        int bo = 9;
        // Attribute definitions for module 1, business object 9 drive the includes and the dynamic
        // attribute mapping.
        List<AttributeDefinitionEF> attributeDefinitions = await _context.AttributeDefinition
            .Where(x => x.Module == module && x.BusinessObject == bo)
            .ToListAsync();

        IQueryable<ConfigurationItemEF> query = CreateBaseQueryForGetAll(dataQuery, attributeDefinitions, userId,
            accessLevel);
        
        // Disabled items are dropped only for list queries that opt out. Other query types keep
        // them.
        if (dataQuery is GetConfigurationItemListQuery q && q.IncludeDisabled == false)
        {
            query = query.Where(x => x.Disabled == false);
        }
        
        query = query.ApplyDataQuery(dataQuery);
        // The deployment-date filter runs after ApplyDataQuery, so any paging is applied before it
        // and a page can come back short. The cast below relies on this filter.
        IQueryable<ConfigurationItemEF> queryWhere = query.Where(x => x.DeploymentDate != null);

        var result =
            new DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItemForReportMetrics>(
                queryWhere.Select(x => new Domain.Entities.CMDB.ConfigurationItems.ConfigurationItemForReportMetrics
                {
                    Id = x.Id,
                    DisplayValue = x.DisplayValue,
                    DeploymentDate = (DateTime)x.DeploymentDate,
                }).ToList());
        // A page size of 0 marks the result as unpaged.
        result.SetPageSize(0);

        return result;
    }

    /// <summary>
    /// Retrieves a configuration item for editing, including its relationships.
    /// </summary>
    /// <param name="id">The unique identifier of the configuration item.</param>
    /// <returns>Returns a DataAccessResult object containing the configuration item to edit.</returns>
    public async Task<DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItemToEdit>>
        GetForEditAsync(Guid id)
    {
        var res = await GetForDetailsAsync(id);
        var ci = new Domain.Entities.CMDB.ConfigurationItems.ConfigurationItemToEdit(res.Data);

        // Fetch relationships and parse PersistentIdLogic in memory
        var queryRel = _context.ConfigurationItemsRelationships
            .Where(x => x.ConfigurationItemFromId == id || x.ConfigurationItemToId == id)
            .Include(x => x.Type);

        try
        {
            var rel =
                await queryRel.ToListAsync();
            
            List<PersistentIdLogicDefinitionEF> queryDef = _context.PersistentIdLogicDefinition.ToList();

            // Relationships whose type uses a persistent-id logic that has a definition are hidden
            // from editing.
            ci.ConfigurationItemsRelationships = rel
                .Where(r => !queryDef.Any(pd => pd.PersistentIdLogic == r.Type.PersistentIdLogic))
                .Select(r => new CIRelationship(r, ci.Id))
                .ToList();

            return new DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItemToEdit>(ci);
        }
        catch (Exception e)
        {
            // If loading the definitions or filtering fails, all relationships are returned
            // instead.
            var rel =
                await queryRel.ToListAsync();

            var configurationItemsRelationships = rel
                .Select(r => new CIRelationship(r, ci.Id))
                .ToList();

            ci.ConfigurationItemsRelationships = configurationItemsRelationships;
            return new DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItemToEdit>(ci);
        }
    }
    /// <summary>
    /// Retrieves a related configuration item asynchronously based on its unique identifier.
    /// </summary>
    /// <param name="query">The query holding the unique identifier of the configuration item to retrieve.</param>
    /// <returns>Returns a DataAccessResult object containing the related configuration item.</returns>
    public async Task<DataAccessResult<RelatedConfigurationItemDto>>
        GetRelatedConfigurationItemForDetailsAsync(GetDRelatedConfigurationItemByIdQuery query)
    {
        int module = 1;
        int bo = 9;
        List<AttributeDefinitionEF> attributeDefinitions = await _context.AttributeDefinition
            .Where(x => x.Module == module && x.BusinessObject == bo)
            .ToListAsync();
        var queryCi = _context.ConfigurationItems
            .Where(x => x.Id == query.Id)
            .AddIncludesAndLoadReferenceData(attributeDefinitions)
            .AsNoTracking();

        var res = await queryCi.FirstOrDefaultAsync();
        return new DataAccessResult<RelatedConfigurationItemDto>(RelatedConfigurationItemDto.GetMapper()
            .Map<RelatedConfigurationItemDto>(res));
    }
    
    /// <summary>
    /// Retrieves the configuration items of the given types that the access levels allow,
    /// optionally filtered by a display text.
    /// </summary>
    /// <param name="request">The query, optionally holding a text filter.</param>
    /// <param name="ciTypeIds">The configuration item type identifiers to include.</param>
    /// <param name="accessLevel">The access levels used to restrict the queried organizations.</param>
    /// <returns>Returns a DataAccessResult object containing the matching configuration items.</returns>
    public async Task<DataAccessResult<List<ConfigurationItemBaseType>>>
        GetConfigurationItemWithBaseType(GetConfigurationItemWithBaseTypeQuery request, List<Guid> ciTypeIds, List<ConfigurationItemDataAccessLevel> accessLevel)
    {
        int module = 1;
        int bo = 9;
        try
        {
            IQueryable<ConfigurationItemEF> queryCi = _context.ConfigurationItems.AsNoTracking()
                .Where(x => ciTypeIds.Contains(x.TypeId))
                .Where(x => accessLevel.Any(a =>
                    (a.OrganizationLevel1 == null || a.OrganizationLevel1.Id == x.OrganizationLevel1Id) &&
                    (a.OrganizationLevel2 == null || a.OrganizationLevel2.Id == x.OrganizationLevel2Id) &&
                    (a.OrganizationLevel3 == null || a.OrganizationLevel3.Id == x.OrganizationLevel3Id)
                ));

            if (request is GetConfigurationItemWithBaseTypeWithTextQuery query2)
            {
                string text = query2.Text.Trim();

                // The match ignores case and uses the trimmed text. A text made only of spaces
                // matches every item.
                queryCi = queryCi.Where(x =>
                    x.DisplayValue.ToUpper().Contains(text.ToUpper()));
            }

            List<AttributeDefinitionEF> attributeDefinition = await _context.AttributeDefinition
                .Where(x => x.Module == module && x.BusinessObject == bo)
                .ToListAsync();

            queryCi = queryCi.AddIncludesAndLoadReferenceData(attributeDefinition);

            var res = await queryCi.ToListAsync();
            return new DataAccessResult<List<ConfigurationItemBaseType>>(
                ConfigurationItemBaseType.GetMapper()
                    .Map<List<ConfigurationItemBaseType>>(res));
        }
        catch (Exception ex)
        {
            throw;
        }
    }

    /// <summary>
    /// Retrieves detailed data for a specific configuration item identified by its unique identifier,
    /// including its details lines and associated source entities.
    /// </summary>
    /// <param name="id">The unique identifier of the configuration item to retrieve details for.</param>
    /// <returns>Returns a DataAccessResult object containing the configuration item if it exists; otherwise, the result data is null.</returns>
    public async Task<DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>>
        GetForDetailsAsync(Guid id)
    {
        int module = 1;
        int bo = 9;
        IQueryable<ConfigurationItemEF> query = _context.ConfigurationItems;
        List<AttributeDefinitionEF> attributeDefinitions = await _context.AttributeDefinition
            .Where(x => x.Module == module && x.BusinessObject == bo)
            .ToListAsync();

        query = query
            .Where(x => x.Id == id)
            .Include(x => x.RelatedIdResults)
            .Include(x => x.ReferencedItem)
            .ThenInclude(x => x.ReferencedItem);

        query = query.AddIncludesAndLoadReferenceData(attributeDefinitions);

        ConfigurationItemEF? res = await query.AsNoTracking().FirstOrDefaultAsync();
        return new DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>(
            res != null
                ? ConfigurationItem.GetMapper().Map<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>(res)
                : null);
    }

    /// <summary>
    /// Creates a new entity using the provided entity class.
    /// </summary>
    /// <param name="entity">The entity to be created.</param>
    /// <returns>Returns a DataAccessResult object containing the created entity and any error messages.</returns>
    public override async Task<DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>> CreateAsync(
        Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem entity)
    {
        if (entity is not null)
        {
            List<RelatedCiType> relatedCiTypes = await GetCiTypesWithClassificationCriteria();
            // The id is assigned before conversion so the EF entity and any relations built
            // afterwards share it.
            entity.Id = Guid.NewGuid();
            ConfigurationItemEF efBo = ConfAndSubConversion.ConfigurationItemToEf(entity);
            // The current baseline comes from a database function in the configured schema. Only
            // the first row is used, and null is allowed.
            EFBaseline? baseline =
                _context.Baseline.FromSqlRaw($"select * from \"{ScheamaProvide.ScheamaName}\".current_baseline()")
                    .ToList().FirstOrDefault();

            if (efBo.SubCiTypeId.HasValue)
            {
                SubCITypeEF? subCiType = await _context.SubCITypes.AsNoTracking()
                    .Include(s => s.ConfigurationItemClassification)
                    .ThenInclude(c => c.ConfigurationItems)
                    .FirstOrDefaultAsync(s => s.Id == efBo.SubCiTypeId);

                // The identifier depends on the type's PersistentIdLogic. Any value not listed
                // here leaves RelatedIdLogical unset. Without a SubCiTypeId this whole step is
                // skipped.
                switch (efBo.Type?.PersistentIdLogic)
                {
                    case "Server":
                        if (subCiType != null)
                        {
                            // Builds an identifier like "<NumberPart>\<TwoLetterReference><NNN>".
                            // When no current baseline exists, the null prefix concatenates as
                            // empty, giving "\SV001".
                            efBo.RelatedIdLogical = baseline?.NumberPart + "\\" + subCiType.TwoLetterReference +
                                                    subCiType.GetNextNumber();
                        }

                        break;
                    case "DataCenter":
                        // DataCenter identifiers take no running number, so every DataCenter
                        // created under one baseline receives the same identifier.
                        efBo.RelatedIdLogical = baseline?.DataCenterName + "\\DataCenter";
                        break;
                    case "Room":
                        if (subCiType != null)
                        {
                            // Room and Site are prefixed with the baseline's DataCenterName, while
                            // the other kinds use NumberPart.
                            efBo.RelatedIdLogical = baseline?.DataCenterName + "\\" +
                                                    subCiType.TwoLetterReference +
                                                    subCiType.GetNextNumber();
                        }

                        break;
                    case "Site":
                        if (subCiType != null)
                        {
                            efBo.RelatedIdLogical = baseline?.DataCenterName + "\\" +
                                                    subCiType.TwoLetterReference +
                                                    subCiType.GetNextNumber();
                        }

                        break;
                    case "NetworkNode":
                        if (subCiType != null)
                        {
                            efBo.RelatedIdLogical = baseline?.NumberPart +
                                                    "\\" + subCiType.TwoLetterReference +
                                                    subCiType.GetNextNumber();
                        }

                        break;
                    case "VirtualMachine":
                        if (subCiType != null)
                        {
                            efBo.RelatedIdLogical = baseline?.NumberPart + "\\" + subCiType.TwoLetterReference +
                                                    subCiType.GetNextNumber();
                        }

                        break;
                    case "Service":
                        if (subCiType != null)
                        {
                            efBo.RelatedIdLogical = baseline?.NumberPart + "\\" + subCiType.TwoLetterReference +
                                                    subCiType.GetNextNumber();
                        }

                        break;
                    case "Application":
                        if (subCiType != null)
                        {
                            efBo.RelatedIdLogical = baseline?.NumberPart + "\\" + subCiType.TwoLetterReference +
                                                    subCiType.GetNextNumber();
                        }

                        break;
                }
            }

            // This check runs after identifier generation, which already tolerates a null Type
            // through "?.". A create without a Type therefore returns ReferenceNotNull and nothing
            // is added to the context.
            if (efBo.Type == null)
            {
                return new DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>(
                    new DataAccessErrors(DataAccessErrorType.ReferenceNotNull, DataAccessOperationType.Create,
                        ("Type", typeof(string)!)!));
            }

            RelatedCiType? relatedCiType =
                relatedCiTypes.FirstOrDefault(x => x.Id == efBo.Type.Id && x.Type == "Server");
            if (relatedCiType != null && efBo.SubType != null)
            {
                efBo.DisplayValue = $"Server {efBo.SubType.Name} [{relatedCiType.BlueprintName}]";
            }
            else
            {
                // Only fills a missing DisplayValue. Because "+" binds tighter than "??=", the
                // result is " [<TypeName>]" with no leading name.
                efBo.DisplayValue ??= string.Empty + " [" + efBo.Type.Name + "]";
            }

            _context.ConfigurationItems.Add(efBo);

            List<CIRelationship>? relations = entity.ConfigurationItemsRelationships;


            // The item must be saved before AssignParentRelation so that the relations reference a
            // row that already exists.
            if (relations.Count > 0)
            {
                try
                {
                    // Any failure during the save or while assigning relations returns an empty
                    // result with an error, not an exception.
                    await _context.SaveChangesAsync();
                    return await AssignParentRelation(efBo, relations, relatedCiTypes);
                }
                catch (Exception ex)
                {
                    return new DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>(
                        null!,
                        new DataAccessErrors(DataAccessErrorType.None,
                            DataAccessOperationType.Update,
                            ("Entity", typeof(ConfigurationItemEF)!)));
                }
            }

            try
            {
                await _context.SaveChangesAsync();
                return new DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>(
                    _mapper
                        .Map<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem
                        >(efBo));
            }
            catch (Exception ex)
            {
                return new DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>(
                    null!,
                    new DataAccessErrors(DataAccessErrorType.None,
                        DataAccessOperationType.Update,
                        ("Entity", typeof(ConfigurationItemEF)!)));
            }
        }

        return new DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>(
            new DataAccessErrors(DataAccessErrorType.NullPointer, DataAccessOperationType.Create,
                ("Entity", typeof(ConfigurationItemEF)!)));
    }

    /// <summary>
    /// Updates an existing entity.
    /// </summary>
    /// <param name="entity"> The entity to be updated.</param>
    /// <returns>Returns a DataAccessResult object containing the updated entity and any error messages.</returns>
    public override async Task<DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>> UpdateAsync(
        Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem entity)
    {
        List<RelatedCiType> cis = await GetCiTypesWithClassificationCriteria();
        var param = await GetServerClassification();
        var lol = ConfigurationItemMetaData.GetConfigurationItemTypeReferencesForParameterType(param, cis);
        // Throws when no related CI types exist, because FirstOrDefault returns null.
        string secondParam = cis.FirstOrDefault().Type;
        ConfigurationItemEF efBo = ConfAndSubConversion.ConfigurationItemToEf(entity, secondParam);

        List<CIRelationship>? relations = entity.ConfigurationItemsRelationships;

        // Marking the detached entity Modified makes SaveChanges write every column, not only the
        // columns that changed.
        _context.Entry(efBo).State = EntityState.Modified;
        SubCITypeEF? subci = await _context.SubCITypes.AsNoTracking()
            .FirstOrDefaultAsync(s => s.Id == efBo.SubCiTypeId);
        if (subci != null)
        {
            ConfigurationItemTypesEF type = subci.ConfigurationItemType;
            if (type != null)
            {
                // Matches on PersistentIdLogic, whereas CreateAsync matches on the type Id
                // together with "Server".
                RelatedCiType? relatedci = cis.FirstOrDefault(x =>
                    x.Type == type.PersistentIdLogic);
                // The "Server" prefix is added only when the sub-type id appears in the server
                // classification references.
                bool isServerClassification = lol.Any(x => x == subci.Id);
                if (isServerClassification)
                {
                    // When no related CI type matches the type's PersistentIdLogic, the bracket is
                    // left empty.
                    efBo.DisplayValue = $"Server {subci.Name} [{relatedci?.BlueprintName ?? relatedci?.Name}]";
                }
                else
                {
                    efBo.DisplayValue = $"{subci.Name} [{relatedci?.BlueprintName ?? relatedci?.Name}]";
                }
            }
        }

        await _context.SaveChangesAsync();
        if (relations.Count > 0)
        {
            return await AssignParentRelation(efBo, relations);
        }

        return new DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>(
            _mapper.Map<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>(efBo));
    }

    /// <summary>
    /// Partially updates an existing entity.
    /// </summary>
    /// <param name="entity"> The entity to be partially updated.</param>
    /// <returns>Returns a DataAccessResult object containing the entity and any error messages.</returns>
    public override async Task<DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>>
        UpdatePartialAsync(
            Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem entity)
    {
        if (entity is not null)
        {
            // Lifecycle and cascade work happens only when Disabled was supplied. The item itself
            // is updated in every case further down.
            if (entity.Disabled != null)
            {
                // The lifecycle entry is stamped with the current baseline's date, not the wall
                // clock.
                DateTime datestamp = ScheamaProvide.Baseline.Date;
                DisableLifecycleEF disableLifecycle = new()
                {
                    ConfigurationItemId = entity.Id,
                    Disabled = (bool)entity.Disabled,
                    DateOfInvoke = datestamp.Date
                };
                _context?.DisableLifecycles?.Add(disableLifecycle);
                
                var sourceSystemPays = _context?.SourceSystems?.Where(x => x.ConfigurationItem!.Id == entity.Id).ToList();
                if (sourceSystemPays != null)
                {
                    foreach (SourceSystemEF sourceSystemPay in sourceSystemPays)
                    {
                        // A disabled item's source systems stop feeding unification, and
                        // re-enabling turns them back on. Note that this runs even when Disabled
                        // is false.
                        sourceSystemPay.InUnifiedby = ((bool)entity.Disabled) ? false : true;
                        _context?.SourceSystems?.Update(sourceSystemPay);
                    }
                }
                

                IQueryable<ConfigurationItemEF> query = _context?.ConfigurationItems.AsNoTracking() ??
                                                        throw new InvalidOperationException();


                List<Guid?>? childCiIds = _context?.ConfigurationItemsRelationships?.AsNoTracking()
                    .Where(x => x.ConfigurationItemFromId == entity.Id)
                    .Select(r => r.ConfigurationItemToId)
                    .ToList();


                // ToList never returns null, so this branch runs whenever the item is disabled.
                // With no children the list is empty and DisableRecursive does nothing.
                if (childCiIds != null && (bool)entity.Disabled)
                {
                    List<ConfigurationItemEF> newConfigurationItems = await query.AsNoTracking()
                        .Where(x => childCiIds.Any(y => y == x.Id)).ToListAsync();

                    // Children are disabled only when the item is disabled; re-enabling an item
                    // does not re-enable its children.
                    await DisableRecursive(newConfigurationItems, null);
                }

                IQueryable<Guid?>? parentIds = _context?.ConfigurationItemsRelationships?.AsNoTracking()
                    .Where(x => x.ConfigurationItemToId == entity.Id)
                    .Select(r => r.ConfigurationItemFromId);

                if (parentIds != null && await parentIds.AnyAsync())
                {
                    IQueryable<Guid?>? parentCiIds = _context?.ConfigurationItemsRelationships?.AsNoTracking()
                        .Where(x => x.ConfigurationItemToId == entity.Id)
                        .Select(r => r.ConfigurationItemToId);

                    // Only the first parent is considered when an item has several.
                    ConfigurationItemEF? res = await query
                        .FirstOrDefaultAsync(x => x.Id == parentIds.FirstOrDefault());


                    if (res != null)
                    {
                        parentCiIds = _context?.ConfigurationItemsRelationships?.AsNoTracking()
                            .Where(x => x.ConfigurationItemFromId == res.Id)
                            .Select(r => r.ConfigurationItemToId);

                        // Selects the siblings of the item under its first parent. The item itself
                        // is excluded through guidFilter in DisableRecursive.
                        IQueryable<ConfigurationItemEF>? newConfigurationItems =
                            query.Where(x => parentCiIds == null || parentCiIds.Any(m => m == x.Id));

                        await DisableRecursive(newConfigurationItems, entity.Id);
                    }
                }
            }
        }

        _context?.ConfigurationItems.Update(ConfigurationItemEF.ConvertToEF(
            ConfigurationItemEF.GetMapper().Map<ConfigurationItemEF>(entity)));
        try
        {
            // Changes are saved twice. The second call writes anything still pending after the
            // first.
            _context?.SaveChanges();
            await _context?.SaveChangesAsync();
            return new DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>(entity);
        }
        catch (Exception ex)
        {
            // Any save failure is reported as an error result with null data, not thrown.
            return new DataAccessResult<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem>(null!,
                new DataAccessErrors(DataAccessErrorType.None,
                    DataAccessOperationType.Update,
                    ("Entity", typeof(ConfigurationItemEF)!)));
        }
    }

    /// <summary>
    /// Performs a soft delete on a detail line in the source for the specified configuration item ID and line ID.
    /// </summary>
    /// <param name="ciId">The configuration item ID to which the source line belongs.</param>
    /// <param name="sourceId">The source line ID to delete.</param>
    /// <returns>Returns a DataAccessResult object containing a boolean indicating the operation success and any error messages.</returns>
    public async Task<DataAccessResult<bool>> DeleteSoftDeleteSourceLineAsync(Guid ciId, Guid sourceId)
    {
        DataAccessResult<bool> result = new();

        try
        {
            // FindAsync looks up the source line by sourceId alone; ciId is not checked. A missing
            // line leaves Data at its default, false.
            SourceSystemEF? item = await _context.SourceSystems.FindAsync(sourceId);
            if (item != null)
            {
                item.Disabled = true;
                await _context.SaveChangesAsync();

                result.Data = true;
            }
        }
        catch
        {
            // A failure is reported only as Data = false, and the exception is discarded.
            result.Data = false;
        }

        return result;
    }

    /// <summary>
    /// Performs a soft delete on an entity identified by its unique identifier.
    /// </summary>
    /// <param name="id">The unique identifier of the entity to be soft deleted.</param>
    /// <returns>Returns a DataAccessResult object containing a boolean indicating the operation success and any error messages.</returns>
    public override async Task<DataAccessResult<bool>> DeleteSoftDeleteAsync(Guid id)
    {
        DataAccessResult<bool> result = new();

        try
        {
            var query = _context.ConfigurationItems;
            // A missing id returns Data = false without an error, the same as a failure.
            ConfigurationItemEF? item = await query.FindAsync(id);
            if (item != null)
            {
                DateTime datestamp = ScheamaProvide.Baseline.Date;
                DisableLifecycleEF disableLifecycle = new()
                {
                    ConfigurationItemId = id,
                    Disabled = true,
                    DateOfInvoke = datestamp.Date
                };
                _context?.DisableLifecycles?.Add(disableLifecycle);

                List<Guid?>? childCiIds = _context?.ConfigurationItemsRelationships?.AsNoTracking()
                    .Where(x => x.ConfigurationItemFromId == item.Id)
                    .Select(r => r.ConfigurationItemToId)
                    .ToList();

                if (childCiIds != null)
                {
                    // Only the direct children are loaded here; deeper levels are reached through
                    // DisableRecursive.
                    List<ConfigurationItemEF> newConfigurationItems = await query.AsNoTracking()
                        .Where(x => childCiIds.Any(y => y == x.Id)).ToListAsync();

                    await DisableRecursive(newConfigurationItems, null);
                }

                // The item is tracked through FindAsync, so setting the flag is enough for the
                // save below.
                item.Disabled = true;

                await _context.SaveChangesAsync();
                result.Data = true;
            }
        }
        catch
        {
            result.Data = false;
        }

        return result;
    }

    /// <summary>
    /// Walks the relationship graph downward and marks items Disabled. Recursion continues only into
    /// items of the current set that are children of the item. Recursion follows child links, so a cycle in the
    /// relationships would never end. guidFilter keeps one id from being treated as a child.
    /// </summary>
    public async Task DisableRecursive(IQueryable<ConfigurationItemEF> configurationItems, Guid? guidFilter)
    {
        foreach (ConfigurationItemEF configurationItem in configurationItems.ToList())
        {
            IQueryable<Guid?> parentCiIds = _context?.ConfigurationItemsRelationships?.AsNoTracking()
                .Where(x => x.ConfigurationItemFromId == configurationItem.Id)
                .Select(r => r.ConfigurationItemToId);

            List<ConfigurationItemEF>? newConfigurationItems = await configurationItems
                .Where(x => (parentCiIds == null || parentCiIds.Any(m => m == x.Id)) &&
                            (guidFilter == null || x.Id != guidFilter))
                .ToListAsync();

            // Its source systems stop feeding unification before the item is disabled.
            foreach (var sourceSystem in _context?.SourceSystems?.Where(x => x.ConfigurationItem.Id == configurationItem.Id))
            {
                _context.Entry(sourceSystem).State = EntityState.Modified;
                sourceSystem.InUnifiedby = false;
                _context?.SourceSystems?.Update(sourceSystem);
            }

            // Items that have no child inside the current set are still disabled; only the
            // recursion is skipped for them.
            if (newConfigurationItems.Count > 0)
            {
                await DisableRecursive(configurationItems
                    .Where(x => (parentCiIds == null || parentCiIds.Any(m => m == x.Id)) &&
                                (guidFilter == null || x.Id != guidFilter)), guidFilter);
            }

            // The items were loaded without tracking, so Update is what attaches them for the
            // save.
            configurationItem.Disabled = true;
            _context?.ConfigurationItems.Update(configurationItem);
        }
    }

    /// <summary>
    /// Creates the base queryable for configuration items without pagination,
    /// sorting, or filtering. Useful as a foundation for other queries.
    /// </summary>
    /// <param name="dataQuery">
    /// An object that contains paging, sorting, and filtering information.
    /// </param>
    /// <param name="attributeDefinitions">
    /// The list of attribute definitions used to map dynamic attributes stored in the DynamicAttributes column.
    /// </param>
    /// <param name="userId">
    /// An optional user ID used for data access control. If provided, only data related to the user's organizations should be queried.
    /// </param>
    /// <returns>A queryable of ConfigurationItemEF.</returns>
    [Obsolete(ObsoleteHelper.ReplacedWithDataContract +
              ObsoleteHelper.DontUseUserIdAnymoreCauseOfSecurityCompliance)]
    protected IQueryable<ConfigurationItemEF> CreateBaseQueryForGetAll(DataQuery dataQuery,
        List<AttributeDefinitionEF> attributeDefinitions, Guid? userId,
        List<ConfigurationItemDataAccessLevel>? accessLevel)
    {
        IQueryable<ConfigurationItemEF> query = _context.ConfigurationItems.AsNoTracking();

        if (accessLevel != null)
        {
            // Same rule as the base-type query, except that a null organisation id on the item
            // never matches a set level. A null access list applies no filter at all.
            query = query.Where(x => accessLevel.Any(a =>
                ((a.OrganizationLevel1 == null || ((x.OrganizationLevel1Id != null &&
                                                    a.OrganizationLevel1.Id == x.OrganizationLevel1Id)))) &&
                ((a.OrganizationLevel2 == null ||
                  ((x.OrganizationLevel2Id != null && a.OrganizationLevel2.Id == x.OrganizationLevel2Id)))) &&
                ((a.OrganizationLevel3 == null ||
                  ((x.OrganizationLevel3Id != null && a.OrganizationLevel3.Id == x.OrganizationLevel3Id))))
            ));
        }

        query = query.AddIncludesAndLoadReferenceData(attributeDefinitions);

        return query;
    }
}

public static class SubCITypeEFExtensions
{
    public static string GetNextNumber(this SubCITypeEF subCiType)
    {
        // Get the ConfigurationItemClassification QueryCi for the SubCIType EF object
        List<ConfigurationItemEF>? qCi = subCiType?.ConfigurationItemClassification?.ConfigurationItems;

        // A sub-type whose classification or item list was not loaded falls through to "001",
        // whatever numbers already exist in the database.
        if (qCi != null)
        {
            IEnumerable<int?>? QueryCi = Extracted(qCi);

            // When no item carries a numeric suffix, the maximum defaults to 0 and the first
            // number handed out is "001".
            int? res = QueryCi != null && QueryCi.Any()
                ? ConsolidatedListFunction(QueryCi).Max()
                : 0;

            // Increment the result by 1
            int? incrementedValue = res + 1;

            // A result of 7 gives 8, formatted "008". The "000" format pads to at least three
            // digits but never truncates, so 999 + 1 becomes "1000". Numbering is computed from
            // items already loaded on the classification, so two creates running at the same time
            // can receive the same number.
            return incrementedValue?.ToString("000") ?? "001";
        }
        else
        {
            return "001";
        }
    }

    private static IEnumerable<int?>? Extracted(List<ConfigurationItemEF> queryCi)
    {
        // Only items whose RelatedIdLogical ends in three digits count. For "DC1\SV007" the last
        // three characters "007" parse to 7. An item ending in "V07" is skipped because "V07" does
        // not parse.
        return queryCi?.Where(x =>
                x.RelatedIdLogical != null && x.RelatedIdLogical.Length >= 3 &&
                int.TryParse(x.RelatedIdLogical.Substring(x.RelatedIdLogical.Length - 3, 3), out int _))
            .Select(x =>
                (int?)int.Parse(x.RelatedIdLogical!.Substring(x.RelatedIdLogical.Length - 3, 3)));
    }

    private static List<int?> ConsolidatedListFunction(IEnumerable<int?>? queryCi)
    {
        // Null suffixes map to -1 so they can never become the maximum. Extracted only yields
        // parsed values, so every entry here is non-null in practice.
        return queryCi.Select(str => new
        {
            str = str,
            @int = str is null ? -1 : str
        }).Select(x => x.@int).ToList();
    }
}
