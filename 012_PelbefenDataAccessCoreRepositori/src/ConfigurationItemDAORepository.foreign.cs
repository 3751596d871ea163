/*
 * Builds the configuration item grid result. It loads the attribute definitions of the CMDB
 * ConfigurationItem business object, turns an optional grid-specific query into column-visibility
 * settings and an asset category code, and builds the base query with user and access-level
 * restrictions. It then hands everything to the shared GetAllAsync together with a dictionary of
 * named option groups. The DataQuery argument is changed along the way, so the caller's object
 * carries the computed visibility settings afterwards.
 */
using AutoMapper;
using LinqKit;
using static LinqKit.Extensions;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Specifications.ConfigurationItems;
using Pelbefen.Shared.UIConfiguration;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Utilities.Specifications;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemHistory;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemHistory.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class ConfigurationItemDAORepository : CRUDDAORepository<Pelbefen.Domain.Entities.CMDB.ConfigurationItems.ConfigurationItem, ConfigurationItemEF>
    {

        /// <summary>
        /// userId feeds both the base query and the horizon filter options, while accessLevel is
        /// used only by CreateBaseQueryForGetAll.
        /// </summary>
        public async Task<DataAccessResult<ConfigurationItemGridInlineDto>> GetAllForGridAsync(DataQuery dataQuery, Guid userId, List<ConfigurationItemDataAccessLevel> accessLevel)
        {
            var module = (int)Pelbefen.Shared.Common.MHModule.CMDB;
            var bo = (int)Pelbefen.Shared.Common.BusinessObjectType.ConfigurationItem;
            // One list of definitions serves both the base query and the "attributes" option of
            // GetAllAsync, so both steps see the same snapshot.
            var attributes = await _context.AttributeDefinition.Where(x => x.Module == module && x.BusinessObject == bo).ToListAsync();
            string? assetTypeCategoryCode = null;
            // The as cast gives null for any other DataQuery type. In that case no category code
            // is read, the grid column settings are not copied, and the forGridQuery?. reads in
            // the options fall back to false.
            var forGridQuery = dataQuery as GetConfigurationItemForGridQuery;
            if (forGridQuery != null)
            {
                if (forGridQuery.AssetTypeCategoryId.HasValue)
                {
                    // If the category id has no library entry, the code stays null and all three
                    // category flags passed below are false.
                    assetTypeCategoryCode = await _context.ApplicationLibrary.Where(x => x.Id == forGridQuery.AssetTypeCategoryId).Select(x => x.Code).FirstOrDefaultAsync();
                }
                // Visibility settings are copied onto the shared DataQuery so that GetAllAsync can
                // decide which columns to project.
                dataQuery.GridVisibleColumns = GetGridVisibleColumns(forGridQuery.GridSettings);
                dataQuery.WithGridVisibleColumns = forGridQuery.WithGridVisibleColumns;
                dataQuery.AssetColumnItemsVisible = GetAssetColumnsVisibility(forGridQuery.GridSettings);
            }
            else
            {
                // Without a grid query, asset column visibility comes from the parameterless
                // overload and GridVisibleColumns keeps whatever the caller set.
                dataQuery.AssetColumnItemsVisible = GetAssetColumnsVisibility();
            }
            // User and access-level restrictions are built into the base query before the disabled
            // check, so later steps only narrow it.
            var q = CreateBaseQueryForGetAll(dataQuery, attributes, userId, accessLevel);
            // Disabled items are always hidden from the grid, whatever the query type.
            q = q.Where(x => x.Disabled == false);
            // Each VisiblePropertiesByAssetTypeCategoryCode flag is true only when the resolved
            // code equals that constant. For a code equal to NETWORK_DEVICE only that flag is
            // true, and a null code leaves all three false. The horizon group pairs userId with
            // the Person attribute property and types, and the inline flag is always true here.
            return await GetAllAsync<ConfigurationItemGridInlineDto>(q, dataQuery, new Dictionary<string, Dictionary<string, object>>
            {
                { ATTRIBUTES, new Dictionary<string, object>
                {
                    { "attributes", attributes },
                    { "inline", true }
                }},
                { HORIZON_FILTER, new Dictionary<string, object>
                {
                    { HorizonFilterUserId, userId },
                    { HorizonFilterAttributePropery, HorizonConst.HorizonAttribute.PersonValues} ,
                    { HorizonFilterAttributeType, (int)HorizonConst.HorizonAttributeType.Person },
                    { HorizonFilterCIBusinessObject, (int)ApplicationLibraryIdentifier.ApplicationLibraryBusinessObject.ConfigurationItem },
                    { HorizonFilterCIAttributeType, (int)ApplicationLibraryIdentifier.AttributeDefinitionDataType.Person }
                }},
                { "VisiblePropertiesByAssetTypeCategoryCode", new Dictionary<string, object>
                {
                    { AssetTypeCategoryCodeConstants.COMPUTER_HARDWARE, assetTypeCategoryCode == AssetTypeCategoryCodeConstants.COMPUTER_HARDWARE }
                    , { AssetTypeCategoryCodeConstants.NETWORK_DEVICE, assetTypeCategoryCode == AssetTypeCategoryCodeConstants.NETWORK_DEVICE }
                    , { AssetTypeCategoryCodeConstants.TELEPHONY_DEVICE, assetTypeCategoryCode == AssetTypeCategoryCodeConstants.TELEPHONY_DEVICE }
                }},
                { "Asset", new Dictionary<string, object>
                {
                    { "firstLoad", forGridQuery?.FirstLoad ?? false },
                    { "firstLoadPreserveSelectedColumns", forGridQuery?.FirstLoadPreserveSelectedColumns ?? false },
                }}
            });
        }
    }
}
