/*
 * Copies table data from one database to another, opening both through EntityContextFactory as
 * system contexts in multi-tenant single-database mode. CopyData first migrates the destination
 * schema and then walks the fixed TableNames order twice. Phase 0 reads each source table in
 * primary-key-ordered chunks, lets GetEntityProcessor null the foreign keys that could point at
 * rows not yet copied, and bulk-inserts the rows. Phase 1 rereads only the tables that have a
 * processor and bulk-updates them, which puts those foreign keys back. Errors are caught per table
 * and printed, so one failing table does not stop the others.
 */
using EFCore.BulkExtensions;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Pelbefen.DataAccess.Entities.Contexts;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.DataAccess.Entities.Models.Permissions;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Entities.Helpers;

/// <summary>
/// Keeps no state besides the TableNames order, and each CopyData call creates and disposes its own
/// pair of contexts.
/// </summary>
public class DataMigrator
{
    /// <summary>
    /// Provider and connection-string pairs select the source and destination databases. An empty
    /// tableNames list means every table in TableNames is copied.
    /// </summary>
    public async Task CopyData(string sourceProvider, string sourceCN, string destProvider, string destCN, List<string> tableNames, ILogger logger = null)
    {
        // The source context is created outside the try, so if its creation throws there is
        // nothing for the finally block to dispose.
        EntityContext sourceContext =
            new EntityContextFactory(Guid.Empty, sourceCN, sourceProvider, DatabaseTenancyMode.MultiTenant_SingleDatabase, null)
            .CreateContextForSystem();
        // Stays null until the destination context is built, so the finally block can tell whether
        // it needs disposing.
        EntityContext destContext = null;
        try
        {
            // Rows are read with AsNoTracking and the source is never saved, so change detection
            // on the source would only cost time.
            sourceContext.ChangeTracker.AutoDetectChangesEnabled = false;

            destContext =
            new EntityContextFactory(Guid.Empty, destCN, destProvider, DatabaseTenancyMode.MultiTenant_SingleDatabase, null)
            .CreateContextForSystem();

            Console.WriteLine("Creating destination database");
            // Creates or upgrades the destination schema synchronously before any row is written,
            // since BulkInsert needs the tables to exist.
            destContext.Database.Migrate();
            // With auto-detection off, only the explicit Add/Update state changes made below are
            // what SaveChangesAsync writes.
            destContext.ChangeTracker.AutoDetectChangesEnabled = false;

            Console.WriteLine("Starting data migration.");
            Console.WriteLine("Phase 0.");

            // The copy order always comes from TableNames, never from the caller's list.
            var tablesToMigrate = TableNames;
            // Filtering keeps TableNames order and drops unknown names. For example, ["Person",
            // "DralaDex", "Foo"] becomes ["DralaDex", "Person"].
            if (tableNames.Any()) tablesToMigrate = TableNames.Where(x => tableNames.Contains(x)).ToArray();

            // When DralaDex is copied, rows keep their own horizon ids. Otherwise the
            // destination must already hold an enabled horizon, and the first one found is stamped
            // on every IHorizonBase row.
            Guid? dralaDexId =
            tablesToMigrate.Contains("DralaDex")
            ? null
            : destContext.DralaDex.Where(x => x.IsEnabled).FirstOrDefault().Id;
            foreach (var tableName in tablesToMigrate)
            {
                try
                {
                    Console.WriteLine($"Table {tableName} migration");

                    // The table name must equal an EntityContext property name. A DbSet<T> of a
                    // reference type converts to IQueryable<dynamic> through covariance. If the
                    // name has no property, GetValue on null throws, and the per-table catch
                    // reports it.
                    IQueryable<dynamic> sourceSet = typeof(EntityContext).GetProperty(tableName)!.GetValue(sourceContext) as IQueryable<dynamic>;
                    // IgnoreQueryFilters matches the chunk query below, so rows hidden by global
                    // filters are counted and copied as well.
                    var setCount = sourceSet.IgnoreQueryFilters().Count();

                    // For example, 2,350 rows at 1000 per chunk read offsets 0, 1000 and 2000,
                    // which is three chunks; FileResource uses 50 rows per chunk instead.
                    var chunkSize = tableName == "FileResource" ? 50 : 1000;
                    // Null for tables without circular references, hence the ?.Invoke below.
                    var entityProcessor = GetEntityProcessor(tableName, 0);

                    // An empty table gives setCount 0, so the loop body, including the progress
                    // output, never runs.
                    for (int i = 0; i < setCount; i += chunkSize)
                    {
                        ProduceProgressBar(i, setCount, chunkSize);
                        // OrderByKey gives a stable order, so consecutive Skip/Take pages neither
                        // overlap nor miss rows. AsNoTracking returns detached objects from the
                        // source, which the destination context can insert as new rows.
                        var destEntities = await OrderByKey(sourceContext, sourceSet).Skip(i).Take(chunkSize).IgnoreQueryFilters()
                                                .AsNoTracking().ToListAsync();
                        List<dynamic> mapped = new List<dynamic>();
                        foreach (var setEntity in destEntities)
                        {
                            // Changes only the detached object in memory. The source database is
                            // never saved, so it keeps the original key values that phase 1
                            // rereads.
                            entityProcessor?.Invoke(setEntity);
                            // Set only when DralaDex is not among the copied tables. Every row
                            // that has a horizon then gets the destination's enabled horizon id
                            // instead of the source id.
                            if (dralaDexId != null)
                                if (setEntity is IHorizonBase dynSetEntityWithHorizon)
                                    dynSetEntityWithHorizon.DralaDexId = (Guid)dralaDexId;
                            mapped.Add(setEntity);
                        }

                        // A chunk past the end of the data would be empty, and it is skipped
                        // instead of sending an empty bulk operation.
                        if (mapped.Any())
                            switch (tableName)
                            {
                                default:
                                    // EFCore.BulkExtensions writes the whole list in one bulk
                                    // operation, without going through the change tracker.
                                    destContext.BulkInsert(mapped);
                                    break;
                                // duplicates in sheduled task definition in initial data (data seed file) kills bulk insert
                                case "TaskSchedulerDefinition":
                                case "ScheduleDefinition":
                                    // These rows go through the change tracker and are saved once
                                    // per chunk. They stay tracked by destContext for the rest of
                                    // the run.
                                    await destContext.AddRangeAsync(mapped);
                                    await destContext.SaveChangesAsync();
                                    break;
                            }
                    }
                    // Ends the progress line that ProduceProgressBar keeps rewriting with a
                    // carriage return.
                    Console.WriteLine();
                }
                catch (Exception ex)
                {
                    // Chunks already inserted for this table stay in the destination. Later tables
                    // whose foreign keys point at the missing rows may then fail too.
                    Console.WriteLine($"Table {tableName}: migration failed: {ex.ToString()}");
                }
            }

            Console.WriteLine("Starting data migration.");
            Console.WriteLine("Phase 1.");
            // Runs only after every table has finished phase 0. At that point a key cleared
            // earlier can point at rows of tables later in the order, for example
            // Agent.LastScanSoftwareId at ScanSoftware.
            foreach (var tableName in tablesToMigrate)
            {
                try
                {
                    Console.WriteLine($"Table {tableName} updates");

                    IQueryable<dynamic> sourceSet = typeof(EntityContext).GetProperty(tableName)!.GetValue(sourceContext) as IQueryable<dynamic>;
                    var sourceCount = sourceSet.IgnoreQueryFilters().Count();

                    var chunkSize = tableName == "FileResource" ? 50 : 1000;
                    // Only tables whose keys were cleared in phase 0 have a phase-1 processor, so
                    // all other tables are skipped here.
                    var entityProcessor = GetEntityProcessor(tableName, 1);
                    if (entityProcessor == null)
                        continue;

                    for (int i = 0; i < sourceCount; i += chunkSize)
                    {
                        ProduceProgressBar(i, sourceCount, chunkSize);
                        // Rereading the source returns the original foreign key values, because
                        // phase-1 processors do nothing. For example, DictionaryValue B was
                        // inserted with ParentId null; here it is read again with ParentId A,
                        // which now exists in the destination.
                        var destEntities = await OrderByKey(sourceContext, sourceSet).Skip(i).Take(chunkSize)
                                                .IgnoreQueryFilters()
                                                .AsNoTracking().ToListAsync();
                        List<dynamic> mapped = new List<dynamic>();

                        foreach (var setEntity in destEntities)
                        {
                            entityProcessor(setEntity);
                            // The horizon id must be stamped again. Otherwise the update would
                            // write back the source horizon id and undo the value set in phase 0.
                            if (dralaDexId != null)
                                if (setEntity is IHorizonBase dynSetEntityWithHorizon)
                                    dynSetEntityWithHorizon.DralaDexId = (Guid)dralaDexId;
                            mapped.Add(setEntity);
                        }

                        if (mapped.Any())
                            switch (tableName)
                            {
                                default:
                                    // Rewrites each row by its primary key, which restores the
                                    // foreign keys cleared in phase 0.
                                    destContext.BulkUpdate(mapped);
                                    break;
                                // duplicates in sheduled task definition in initial data (data seed file) kills bulk update
                                case "TaskSchedulerDefinition":
                                case "ScheduleDefinition":
                                    // UpdateRange marks every property as modified, so
                                    // SaveChangesAsync writes whole rows.
                                    destContext.UpdateRange(mapped);
                                    await destContext.SaveChangesAsync();
                                    break;
                            }
                    }
                    Console.WriteLine();
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Table {tableName}: update failed: {ex.ToString()}");
                }
            }
            Console.WriteLine("Migration finished.");
        }
        finally
        {
            // Null-conditional because the destination factory or migration may have thrown before
            // the assignment.
            destContext?.Dispose();
            sourceContext.Dispose();
        }
    }

    /// <summary>
    /// Builds x =&gt; EF.Property&lt;T&gt;((object)x, name) ordering calls for each primary-key
    /// column in key order. For a two-column key (A, B) the result is OrderBy(A).ThenBy(B). The set
    /// is returned unordered when the model has no entity type or no primary key for it.
    /// </summary>
    private static IQueryable<dynamic> OrderByKey(EntityContext context, IQueryable<dynamic> set)
    {
        var key = context.Model.FindEntityType(set.ElementType)?.FindPrimaryKey();
        if (key == null) return set;
        var parameter = Expression.Parameter(set.ElementType, "x");
        // The open generic definition is closed per key column with that column's CLR type.
        var efProperty = typeof(EF).GetMethod(nameof(EF.Property))!;
        IQueryable query = set;
        bool first = true;
        foreach (var property in key.Properties)
        {
            // EF.Property takes the entity as object and the column by name. Converting the
            // parameter lets one expression shape serve every entity type.
            var body = Expression.Call(efProperty.MakeGenericMethod(property.ClrType),
                Expression.Convert(parameter, typeof(object)), Expression.Constant(property.Name));
            // Each call wraps the expression built so far, so the first column becomes OrderBy and
            // every later one becomes ThenBy. Quote is needed because Queryable methods take
            // expression trees, not delegates.
            var call = Expression.Call(typeof(Queryable), first ? nameof(Queryable.OrderBy) : nameof(Queryable.ThenBy),
                new[] { set.ElementType, property.ClrType }, query.Expression, Expression.Quote(Expression.Lambda(body, parameter)));
            // The untyped provider call keeps the query translatable by EF. The final cast back to
            // IQueryable<dynamic> relies on the same covariance as the original set.
            query = query.Provider.CreateQuery(call);
            first = false;
        }
        return (IQueryable<dynamic>)query;
    }

    /// <summary>
    /// The carriage return rewrites the same console line. For example, with 2,350 rows and chunks
    /// of 1000 it shows 0/2350, then 1000/2350, then at 2000 it shows 2000/2350 and at once
    /// 2350/2350, because 2000 + 1000 &gt;= 2350.
    /// </summary>
    private void ProduceProgressBar(int i, int setCount, int chunkSize)
    {
        Console.Write($"\r{i}/{setCount}");
        if (i + chunkSize >= setCount) Console.Write($"\r{setCount}/{setCount}");
    }

    /// <summary>
    /// Returns the per-row action for a table and phase. Phase 0 actions null the keys that could
    /// point at rows not yet inserted. Phase 1 actions do nothing, so the reread rows keep their
    /// source values. Any other phase, or any table not listed, gets null, and in phase 1 a null
    /// skips the table.
    /// </summary>
    public Action<dynamic> GetEntityProcessor(string entityName, int phase)
    {
        switch (entityName)
        {
            default:
                // no circular refs, so let's just insert everything.
                return null;

            case "DictionaryValue":
                // circular reference to self with parent.
                return phase switch
                {
                    0 => dictionaryValue =>
                        {
                            // The property is resolved at runtime through dynamic binding, so the
                            // row type only needs a ParentId member.
                            dictionaryValue.ParentId = null;
                        },
                    1 => dictionaryValue => { },
                    _ => null,
                };

            case "Permission":
                // circular reference to self with parent.
                return phase switch
                {
                    0 => x =>
                        {
                            // The `as` cast gives null for another type, and the next assignment
                            // would then throw into the per-table catch; the other typed cases
                            // below behave the same way.
                            PermissionEF perm = x as PermissionEF;
                            perm.ParentId = null;
                        },
                    1 => x => { },
                    _ => null,
                };

            case "Person":
                // Person --> RemovedByUser (Person) (same entity)
                return phase switch
                {
                    0 => x =>
                        {
                            PersonEF person = x as PersonEF;
                            person.RemovedById = null;
                        },
                    1 => x => { },
                    _ => null,
                };

            case "OrganizationalStructure":
                // OrganizationalStructure --> Parent (OrganizationalStructure) + ManagedByUserGroup (UserGroup)
                return phase switch
                {
                    0 => x =>
                        {
                            OrganizationalStructureEF os = x as OrganizationalStructureEF;
                            os.ParentId = null;
                            // UserGroup comes after OrganizationalStructure in TableNames, so this
                            // key is cleared along with the self-reference.
                            os.ManagedByUserGroupId = null;
                        },
                    1 => x => { },
                    _ => null,
                };

            case "RuleConditionDefinition":
                // RuleConditionDefinition --> Parent (RuleConditionDefinition), ContinueWithCheckIfTrue (RuleConditionDefinition), ContinueWithCheckIfFalse (RuleConditionDefinition)
                return phase switch
                {
                    0 => x =>
                        {
                            RuleConditionDefinitionEF ruleConditionDef = x as RuleConditionDefinitionEF;
                            // These two members are cleared together with ParentConditionId, so
                            // phase 0 inserts every condition without links to other conditions.
                            ruleConditionDef.ContinueWithCheckIfFalse = null;
                            ruleConditionDef.ContinueWithCheckIfTrue = null;
                            ruleConditionDef.ParentConditionId = null;
                        },
                    1 => x => { },
                    _ => null,
                };

            case "UserGroup":
                // UserGroup --> ManagedByUserGroup (UserGroup)
                return phase switch
                {
                    0 => x =>
                        {
                            UserGroupEF ug = x as UserGroupEF;
                            // The managing group may be a row in the same chunk or a later one, so
                            // the key stays empty until phase 1.
                            ug.ManagedByUserGroupId = null;
                        },
                    1 => x => { },
                    _ => null,
                };

            case "LocationStructure":
                // LocationStructure --> Parent (LocationStructure)
                return phase switch
                {
                    0 => x =>
                        {
                            LocationStructureEF ls = x as LocationStructureEF;
                            ls.ParentId = null;
                        },
                    1 => x => { },
                    _ => null,
                };

            case "FormAttribute":
                // FormAttribute --> Parent (FormAttribute) // parentid refers to groups
                return phase switch
                {
                    0 => x =>
                        {
                            FormAttributeEF fa = x as FormAttributeEF;
                            fa.ParentId = null;
                        },
                    1 => x => { },
                    _ => null,
                };

            case "Agent":
                // Agent --> LastScanSoftware/File/Hardware/MobileDevice sub-entities
                return phase switch
                {
                    0 => x =>
                        {
                            AgentEF agent = x as AgentEF;
                            // All seven keys point at scan and mobile-device tables listed after
                            // Agent in TableNames, so they are empty in phase 0.
                            agent.LastScanSoftwareId = null;
                            agent.LastScanFileId = null;
                            agent.LastScanHardwareId = null;
                            agent.LastScanMobileDeviceHardwareSIMId = null;
                            agent.LastMobileDeviceLocationId = null;
                            agent.MobileDeviceConnectivityId = null;
                            agent.LastMobileDeviceBatteryStateId = null;
                        },
                    1 => x => { },
                    _ => null,
                };

            case "AssetCIType":
                // AssetCIType --> Parent (AssetCIType)
                return phase switch
                {
                    0 => x =>
                        {
                            AssetCITypeEF actype = x as AssetCITypeEF;
                            actype.ParentId = null;
                        },
                    1 => x => { },
                    _ => null,
                };

            case "WarehouseInventoryLocation":
                // WarehouseInventoryLocation --> Parent (WarehouseInventoryLocation)
                return phase switch
                {
                    0 => x =>
                        {
                            WarehouseInventoryLocationEF wil = x as WarehouseInventoryLocationEF;
                            wil.ParentId = null;
                        },
                    1 => x => { },
                    _ => null,
                };

            case "KnowledgeBaseCategory":
                // circular dependency self with parent
                return phase switch
                {
                    0 => x =>
                        {
                            KnowledgeBaseCategoryEF knCat = x as KnowledgeBaseCategoryEF;
                            knCat.ParentId = null;
                        },
                    1 => x => { },
                    _ => null,
                };

            case "RuleDefinition":
                // RuleDefinition --> StartingCondition (RuleDefinitionCondition)
                return phase switch
                {
                    0 => x =>
                        {
                            RuleDefinitionEF rule = x as RuleDefinitionEF;
                            // RuleConditionDefinition comes right after RuleDefinition in
                            // TableNames, so the starting condition does not exist yet during
                            // phase 0.
                            rule.StartingConditionId = null;
                        },
                    1 => x => { },
                    _ => null,
                };

            case "RuleActionDefinition":
                // RuleActionDefinition --> Parent (RuleActionDefinition)
                return phase switch
                {
                    0 => x =>
                        {
                            RuleActionDefinitionEF actionDef = x as RuleActionDefinitionEF;
                            // Parent actions are rows of the same table, so any one of them may
                            // not be inserted yet when its child's chunk is written.
                            actionDef.ParentActionId = null;
                        },
                    1 => x => { },
                    _ => null,
                };

            case "IssueCategory":
                // circular dependency self with parent.
                return phase switch
                {
                    0 => x =>
                        {
                            IssueCategoryEF ic = x as IssueCategoryEF;
                            // Parent categories are rows of the same table, so the key is restored
                            // only in phase 1.
                            ic.ParentId = null;
                        },
                    1 => x => { },
                    _ => null,
                };



        }
    }


    /// <summary>
    /// This is the copy order. A table must come after every table its foreign keys point at,
    /// unless GetEntityProcessor clears that key in phase 0. Every entry must match an
    /// EntityContext property name, and DralaDex comes first so later rows can keep their
    /// horizon ids.
    /// </summary>
    private string[] TableNames =
    [
        "DralaDex",
        "DataSeeding",

        "Configuration", 
        "FileRepository", 
        "FileResource",
        "AuditWebhostRuntime",
        "Translations",
        "TranslationEntry",

        "DictionaryDefinition",
        "DictionaryValue",

        // Assets 
        "AssetVendor",
        "AssetVendorModel",

        "TaskSchedulerDefinition",
        "ScheduleDefinition",

        "ProtocolDefinition",
        "Protocol",
        "TaskTemplateDefinition",

        "DatabaseConnection",
        "SecurityToken",

        // Infrastructure
        "GSMModemConfiguration",
        "CredentialSnmp", 
        "CredentialWindows",
        "NetworkHost",
        "NetworkDefinition",
        "NetworkScanLog",
        "NetworkScanConfiguration",
        // Data Sources
        "DataFileImport",
        "DataSourceSynchronizationConfig",

        "ConfigurationItemRelationType",
        "AttributeDefinition",
        "ConfigurationItemRelationTypeAttribute",

        // Mail integration
        "MailBoxConfiguration",
        "MailFilters",

        "Role", 
        "Permission", 
        "RolePermission", 
        "DomainController",
        "OrganizationType", 
        "Organization",
        "OrganizationAttributeValue",


        "Person", //< is self-referencing if RemovedById isn't nullable
        "PersonAttributeValue",
        "DeputyManager",

        "UserIdentity", 
        "UserLogin",
        "UserIdentityLogin",
        "UserIdentityRole",
        "OrganizationalStructure", //< self-referencing
        "UserGroup", //< self-referencing
        "UserGroupMember",
        "LocationStructure", //< self-referencing
        "OrganizationPerson",
        "PersonRelation",

        "UserConditionalGroup",
        "UserConditionalDataAccessGroup",
        "UserConditionDefinition",
        "UserConditionalDataAccessLevel",
        "UserConcreteDataAccessLevel",
        "UserConcreteDataAccessGroup",
        "UserConcreteGroup",
        "AuditLogon",

        // Person absences
        "PersonAbsenceType",
        "PersonAbsence",

        // Cost centers
        "CostCenter",
        "CostCenterAttributeValue",
        "CostCenterRelation",

        // Contacts
        "Contact",
        "ContactAttributeValue",
        "ContactRelation",

        "Dashboard",
        "WidgetDefinition",
        "DashboardWidget",

        "ReportDefinition",

        "UIViewDefinition",
        "UIConfiguration",
        "UIViewDataFilter",

        "FormDefinition",
        "FormDefinitionCondition",

        "FormAttribute", //< recursive relationship with FormAttributes (ParentId)
        "FormAttributeCondition",

        "UIViewDefinitionUserConditionalGroups",

        "WorklogTypes",

        "AgentType", 
        "Agent", 
        "DirectoryServiceWorkstation",
        "ScanHardware", 
        "ScanWindowsProcessor", 
        "ScanWindowsOperatingSystem", 
        "ScanWindowsPhysicalMemory", 
        "ScanWindowsBios",
        "ScanWindowsDiskDrive", 
        "ScanWindowsMotherboard", 
        "ScanWindowsNetworkAdapter", 
        "ScanWindowsVideoController",
        "ScanWindowsMonitor",
        "ScanMobileDeviceHardware", 
        "ScanMobileDeviceHardwareSIM", 
        "ScanMobileDeviceSIM",
        "UniqueARP", 
        "UniqueFile", 
        "UniquePath", 
        "UniqueMobileDeviceApp", 
        "ScanFile", 
        "ScanSoftware", 
        "ScanFileDetail", 
        "ScanARP", 
        "ScanMobileDeviceApp", 
        "MobileDeviceLocation", 
        "MobileDeviceNotification", 
        "MobileDeviceConnectivity", 
        "MobileDeviceBatteryState",
        "MobileDevicePolicy",
        "MobileDevicePolicyRelation",
        "MobileDeviceProfile",
        "MobileDeviceProfileRelation",
        "MobileDeviceBackup",
        "MobileDeviceDataTransfer", 
        "MobileDeviceTask",

        "AssetCIType", //< circular reference recursive relationship in AssetCITypes (ParentId)
        "ProductType",
        "AssetCITypeFormAttribute",
        "AssetState", 
        "Warehouse", 
        "Product", 
        "WarehouseInventory", 
        "WarehouseInventoryLocation", //< recursive relationship with WarehouseInventoryLocations_Parent_10_WarehouseInventoryLocation (ParentId)
        "WarehouseInventoryHistory", 
        "WarehouseDocument", 
        "WarehouseInventoryRelation", 
        "WarehouseDocumentItem",
        "WarehouseInventoryMovement", 
        "Asset", 
        "AssetRelationContext",
        "AssetRelation", 
        "AssetAttributeValue", 
        "AssetHistory", 

        "KnowledgeBase",
        "KnowledgeBaseCategory", //< circular reference to self with parent
        "KnowledgeBasePost",
        "KnowledgeBasePostRelation",
        "KnowledgeBasePostUserConditionalGroup",
        "SLADefinition",
        "SLACondition",
        "CommunicationChannel",
        "IssueStatus",
        "IssuePriority",
        "IssueImpact",
        "IssueUrgency",
        "IssueType",
        "IssueTypeStatus", 
        "IssuePriorityMatrix",
        "DocumentType",        
        "DocumentStatus",
        "Document",         
        "DocumentHistory", 
        "DocumentAttributeValues",
        "DocumentRelationContexts",
        "OrganizationRelation",  
        "ProcessingActivitiesRecord", 
        "ConfigurationItem", 
        "ConfigurationItemAttributeValues",
        "ConfigurationItemOrganizationalStructure", 
        "ConfigurationItemRelationPermit",

        "RuleDefinition", //< circular reference recursive relationship in ConditionDefinitions (RuleConditionsRuleDefinitionId), ActionDefinitions (RuleActionsRuleDefinitionId)
        "RuleConditionDefinition", 
        "RuleActionDefinition", 
        "RuleActionRelation", 
        "RuleConditionActionRelation", 
        "EventDefinition", 
        "RuleEventRelation", 
        "ScheduledRuleQueue",
        "RuleActionQueue", 
        "Workflow", 
        "WorkflowApproval", 
        "WorkflowCondition",
        "WorkflowStage",
        "WorkflowStageAction",
        "WorkflowForm",
        "WorkflowNode", 
        "WorkflowNodeConnection", 
        "WorkflowHistory", 

        "IssueCategory", //< recursive relationship with IssueCategories (ParentCategoryId)
        "IssueCategoryRelation",
        "Issue", 
        "IssueAttributeValue", 
        "IssueComments",   
        "IssueCommentTemplate", 
        "IssueCommentTemplateCondition",
        "IssueRelationContext",
        "Task",
        "TaskTemplate",        
        "IssueSolution",        
        "IssuePreview", 
        "IssueSLA", 
        "IssueTemplate",
        "IssueRelation", 
        "IssueRelationAttributeValue", 
        "IssueHistory",        
        "IssueSLAHistory", 
        "IssueCommentAttachments", 
        "IssueWorkLogs", 
        "IssueApproval", 
        "IssueApprovalRelation",  
        "IssueFormDefinition",  
        "IssueWorkflowForm",

        "NotificationQueue",
        "NotificationTemplate", 
        "Announcement", 
        "AnnouncementUserConditionalGroup", 
        "AnnouncementUserConfirmation", 
        "Tags", 
        "IssueTags", 
        "KnowledgeBasePostTags", 

        "AuditEntries", 
        "AuditEntryProperties", 
        "DirectoryServiceSynchronizationConfig", 
        "DirectoryServiceSynchronizationLog", 

        "ConfigurationItemRelation", 
        "ConfigurationItemRelationAttributeValue",
        "DocumentFormDefinition", 

        "DocumentRelation", 

        "PhysicalInventory",  
        "PhysicalInventoryRelation", 
        "PhysicalInventoryTeamDefinition", 
        "PhysicalInventoryTeamWorker",  
        "PhysicalInventorySheetHeader", 
        "PhysicalInventorySheetItem", 

        "LicenseType", 
        "SoftwareProduct", 
        "License", 
        "LicenseInventory", 

        "RuleActionType", 
        "IssueCommentType",

        "ReportDefinitionType", 

        "ServiceCategory", 

        "AgentAttributeValue",
        
        "HttpRequestActionQueue", 

        "KnowledgeBasePostRating", 

        "FormAttributeTab", 

        "KnowledgeBasePostRelationContext", 
        "KnowledgeBasePostStatus", 
        "KnowledgeBasePostMarking", 

        "PersonDuty", 

        "LocationStructureType", 

        "ConfigurationItemHistory", 
        "JiraIssueStatus", 
        "JiraIssuePriority", 
        "IssueAssigneePersonAggregateTime",

        "IssueHttpRequestHistory", 
        "OrganizationalStructureRelationContext", 
        "OrganizationalStructureRelation", 

        "ConfigurationItemNotes", 
        "ConfigurationItemNoteAttachments", 

        "AgentConditionalGroup",
        "AgentRelation",
        "AgentTaskPath",
        "AgentTaskPathNode",
        "AgentTaskPathNodeConnection",
        "AgentTaskDefinition",
        "AgentTaskDefinitionTarget",
        "AgentTaskQueue",
        "AgentTaskScheduled",
        "AgentTaskScheduledLog",
        "AgentTaskScheduledActionLog",

        "CRUContract", 
        "CRUContractChange",
        "CRUContractParty", 
        "CRUContractHistory",
        "CRUContractChangeHistory",
        "CRUContractPartyHistory",

        "LocationStructureAttributeValue",
        "IssueStatusAggregationTime",

        "IssueUserAccess",
        "IssueUserAccessQueue",

        "ProtocolTranslation",

        "IssueCategoryUserAccess",
        "IssueCategoryUserAccessQueue"
    ];
}
