/*
 * Fills in AccessLevelType on existing conditional and concrete user data access levels. The value
 * is derived from each level's module, business object and optional sub-object. Both kinds are
 * loaded in full, and levels lacking a module or business object are passed over. Each mappable
 * level is edited, and one commit at the end saves the edits from both loops. GetDataAccessLevel
 * holds the mapping as nested switch expressions.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using System.Runtime.CompilerServices;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DataAccessLevelMigratorDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var levels = (await context.UserConditionalDataAccessLevelRepository.GetAllAsync()).Data;
        var concreteLevels = (await context.UserConcreteDataAccessLevelRepository.GetAllAsync()).Data;

        // Module and BusinessObject are nullable. This filter is what lets the .Value calls below
        // run without throwing.
        foreach (var level in levels.Where(x => x.Module.HasValue && x.BusinessObject.HasValue))
        {
            // SubObject is passed as it is, even when null. The null still maps where the object's
            // arm ignores the sub-object, such as AssetManagement with Company.
            try { level.AccessLevelType = GetDataAccessLevel(level.Module.Value, level.BusinessObject.Value, level.SubObject); }
            catch (SwitchExpressionException) { continue; }
            await context.UserConditionalDataAccessLevelRepository.EditAsync(level);
        }

        // The same mapping and the same skip rule are applied to concrete levels, which carry the
        // same three fields.
        foreach (var level in concreteLevels.Where(x => x.Module.HasValue && x.BusinessObject.HasValue))
        {
            try { level.AccessLevelType = GetDataAccessLevel(level.Module.Value, level.BusinessObject.Value, level.SubObject); }
            catch (SwitchExpressionException) { continue; }
            await context.UserConcreteDataAccessLevelRepository.EditAsync(level);
        }

        // Edits from both loops wait for this one commit. Any exception other than the switch one
        // leaves the method before the commit is reached.
        await context.CommitAsync();
    }

    /// <summary>
    /// The switches have no default arms, so a combination not listed throws
    /// SwitchExpressionException; the seeder skips such a level and leaves it untouched.
    /// </summary>
    public DataAccessLevelType GetDataAccessLevel(MHModule module, BusinessObjectType objectType, BusinessObjectType? subObjectType)
    {
        // The lookup runs on the module first, then the object type, then the sub-object for
        // object types with per-field variants. AssetManagement, Asset, Vendor gives
        // Empire_Asset_ByVendor. AssetManagement, Person gives Empire_Person whatever the
        // sub-object is. HelpDesk, Request with a null sub-object matches no arm and throws.
        return module switch
        {
            MHModule.AssetManagement => objectType switch
            {
                BusinessObjectType.Asset => subObjectType switch
                {
                    BusinessObjectType.Network => DataAccessLevelType.Empire_Asset_ByNetwork,
                    BusinessObjectType.AssetStatus => DataAccessLevelType.Empire_Asset_ByAssetStatus,
                    BusinessObjectType.AssetModel => DataAccessLevelType.Empire_Asset_ByAssetModel,
                    BusinessObjectType.AssetPlace => DataAccessLevelType.Empire_Asset_ByAssetPlace,
                    BusinessObjectType.InfrastructureModel => DataAccessLevelType.Empire_Asset_ByInfrastructureModel,
                    BusinessObjectType.InfrastructureType => DataAccessLevelType.Empire_Asset_ByAssetType,
                    BusinessObjectType.AssetPlaceParent => DataAccessLevelType.Empire_Asset_ByParentAssetPlace,
                    BusinessObjectType.InfrastructureCategory => DataAccessLevelType.Empire_Asset_ByInfrastructureCategory,
                    BusinessObjectType.Vendor => DataAccessLevelType.Empire_Asset_ByVendor
                },
                BusinessObjectType.Company => DataAccessLevelType.Empire_Company,
                BusinessObjectType.Order => DataAccessLevelType.Empire_Order,
                BusinessObjectType.Network => DataAccessLevelType.Empire_Network,
                BusinessObjectType.Person => DataAccessLevelType.Empire_Person,
                BusinessObjectType.Responsibility => DataAccessLevelType.Empire_Responsibility
            },
            MHModule.HelpDesk => objectType switch
            {
                BusinessObjectType.Request => subObjectType switch
                {
                    BusinessObjectType.RequestCategory => DataAccessLevelType.HelpDesk_Request_ByRequestCategory,
                    BusinessObjectType.RequestPriority => DataAccessLevelType.HelpDesk_Request_ByPriority
                }
            },
            MHModule.CMDB => objectType switch
            {
                BusinessObjectType.Entity => subObjectType switch
                {
                    BusinessObjectType.Host => DataAccessLevelType.CMDB_Entity_Host_ByHost,
                    BusinessObjectType.Application => DataAccessLevelType.CMDB_Entity_Application_ByApplication,
                    BusinessObjectType.Service => DataAccessLevelType.CMDB_Entity_Service_ByService
                }
            }
        };
    }
}
