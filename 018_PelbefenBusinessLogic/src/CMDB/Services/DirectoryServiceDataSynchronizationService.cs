/*
 * Synchronizes directory service workstations into CMDB resource items for the domains listed in
 * one config. After the base synchronization runs, active workstations for those domains are
 * loaded and each is passed to ProcessSourceObject. That call may yield a resource entry, a
 * person-to-workstation relation entry, both or neither. Pending context changes are committed,
 * and then the collected entries are queued in pages of at most 100, resources first and relations
 * second. GetSourceAttributes supplies the fixed set of source attributes, and
 * SourceReferenceKeyName supplies the key name used by the base class.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System.Threading.Tasks;
using System.Linq;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Domain.Entities.Synchronization;
using Pelbefen.Domain.Entities.CMDB.Attributes;

namespace Pelbefen.BusinessLogic.CMDB.Services
{

    public class DirectoryServiceDataSynchronizationService : BaseDataSynchronizationService
    {

        public DirectoryServiceDataSynchronizationService(DAOContext context, DataSourceSynchronizationConfig config, ILogger logger)
      : base(context, config, logger, Shared.Common.MHModule.CMDB, Shared.Common.BusinessObjectType.ResourceItems)
        {
        }
        /// <summary>
        /// The base synchronization must run first, before any workstation is read or processed.
        /// </summary>
        public async override Task Synchronize()
        {
            await base.Synchronize();

            // Each source entry's Id is cast to Guid, and the resulting ids select which domains'
            // workstations are loaded.
            var sourceIds = config.Sources.SourceList.Select(x => (Guid)x.Id).ToList();

            List<DirectoryServiceWorkstation> directoryServiceOrganizationalObjects = (await context.DirectoryServiceWorkstation.GetAllActiveByDomains(sourceIds)).Data;
            logger.LogDebug($"[DirectoryServiceDataSynchronizationService] Retrieved {directoryServiceOrganizationalObjects.Count} workstations.");
            List<BusinessLogic.Services.HelpDesk.RuleActions.Common.ITMBaseAction.ResourceAddOrUpdateParams> workstationResources = new();
            List<BusinessLogic.Services.HelpDesk.RuleActions.Common.ITMBaseAction.ResourceRelationAddOrUpdateParams> workstationRelations = new();
            foreach (DirectoryServiceWorkstation workstation in directoryServiceOrganizationalObjects)
            {
                // Extra debug logging is written only for the workstation whose name equals
                // _TestWorkstationName.
                if (workstation.Name == _TestWorkstationName)
                {
                    logger.LogDebug("[DirectoryServiceDataSynchronizationService] Started processing of workstation " + _TestWorkstationName + ".");
                }
                // A null member in the result means that kind of entry is not queued for this
                // workstation.
                var result = await ProcessSourceObject(workstation);
                if (result.workstationResource != null)
                {
                    workstationResources.Add(result.workstationResource);
                }
                if (result.workstationRelation != null)
                {
                    workstationRelations.Add(result.workstationRelation);
                }
            }

            // Committing before queuing means changes made while processing workstations are saved
            // even if a later AddToQueue call throws.
            await context.CommitAsync();


            if (workstationResources.Count > 0)
            {
                // Splits the list into pages of 100, for example 250 resources give Ceiling(2.5) =
                // 3 pages holding 100, 100 and 50 items.
                int pageNumbers = (int)Math.Ceiling((double)workstationResources.Count / 100);
                for (int i = 0; i < pageNumbers; ++i)
                {
                    await AddToQueue(RuleActionTypeEnum.ITMAddOrUpdateWorkstation, Shared.Common.MHModule.CMDB, workstationResources.Skip(i * 100).Take(100).ToList());
                }
            }
            if (workstationRelations.Count > 0)
            {
                int pageNumbers = (int)Math.Ceiling((double)workstationRelations.Count / 100);
                for (int i = 0; i < pageNumbers; ++i)
                {
                    // Relation pages are queued only after every resource page, using the same
                    // 100-item paging.
                    await AddToQueue(RuleActionTypeEnum.ITMUpdatePersonToWorkstationAssignment, Shared.Common.MHModule.CMDB, workstationRelations.Skip(i * 100).Take(100).ToList());
                }
            }
        }

        protected override string SourceReferenceKeyName => "DirectoryServiceWorkstationId";

        /// <summary>
        /// Returns nine attribute definitions with fixed literal Ids, so every call yields the same
        /// identifiers. Two names come from nameof on DirectoryServiceWorkstation, and the rest are
        /// plain strings.
        /// </summary>
        protected override List<AttributeDefinition> GetSourceAttributes()
        {
            return new List<AttributeDefinition>()
            {
                new(){Id=Guid.Parse("95cae311-995f-466b-8ae9-d9114f48c20e"),Name = nameof(DirectoryServiceWorkstation.Name)},
                new(){Id=Guid.Parse("3e631db6-89ef-451f-8111-8a3dbed21b62"),Name = "DNSName"},
                new(){Id=Guid.Parse("76e6c259-9877-489b-a52e-cea187419183"),Name = nameof(DirectoryServiceWorkstation.Description)},
                new(){Id=Guid.Parse("4acaf449-b181-49c7-84f0-50fca61c80b4"),Name = "OrganizationalStructureId"},
                new(){Id=Guid.Parse("9d0cf66e-e6a0-4c1f-86f1-714a7095dd63"),Name = "LastLogon"},
                new(){Id=Guid.Parse("168be46e-ff14-47ec-a015-1f53c5da6c00"),Name = "OperatingSystem"},
                new(){Id=Guid.Parse("3a4fbc9a-ced7-44b1-af15-79b89361ee31"),Name = "OperatingSystemVersion"},
                new(){Id=Guid.Parse("7383c208-01be-41e9-a617-442fbd377f0c"),Name = "ManagedById"},
                new(){Id=Guid.Parse("97e35488-4065-44ad-8eed-fd03fa7fc425"),Name = "DomainControllerId"}
            };
        }
    }
}
