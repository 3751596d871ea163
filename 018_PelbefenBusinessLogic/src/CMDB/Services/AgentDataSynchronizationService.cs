/*
 * Synchronizes agent inventory records into CMDB objects. After the base synchronization step, it
 * loads the agents whose type matches the configured source object type and runs each one through
 * the base class's ProcessSourceObject. It then commits the context once and queues any
 * workstation add-or-update parameters that processing returned, in batches of 100. The "AgentId"
 * reference key name and the attribute list are overrides that the base class reads.
 */
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.CMDB.Services
{
    public class AgentDataSynchronizationService : BaseDataSynchronizationService
    {
        #region Ctor
        /// <summary>
        /// Fixes the module to CMDB and the business object type to CmdbObject, so every instance
        /// of this service works on CMDB objects whatever the config holds.
        /// </summary>
        public AgentDataSynchronizationService(DAOContext context, DataSourceSynchronizationConfig config, ILogger logger) : base(context, config, logger, MHModule.CMDB, BusinessObjectType.CmdbObject)
        {
        }
        #endregion

        public override async Task Synchronize()
        {
            // The base synchronization is awaited before any agents are loaded, so its work
            // finishes before per-agent processing starts.
            await  base.Synchronize();

            List<Domain.Entities.AgentsInventory.Agent>? agents = null;
            
            // Each of the four supported agent types maps to its own type code for the same
            // repository query. A SourceObjectType matching none of them leaves agents null.
            if(config.SourceObjectType == (int)AgentTypeEnum.WindowsAgent)
                agents = await context.AgentRepository.GetAllAgentListExcludedLiquidatedByAgentTypeCode(SystemTypeCode.AgentTypeWindows);
            else if(config.SourceObjectType == (int)AgentTypeEnum.AndroidAgent)
                agents = await context.AgentRepository.GetAllAgentListExcludedLiquidatedByAgentTypeCode(SystemTypeCode.AgentTypeAndroid);
            else if (config.SourceObjectType == (int)AgentTypeEnum.SccmAgent)
                agents = await context.AgentRepository.GetAllAgentListExcludedLiquidatedByAgentTypeCode(SystemTypeCode.AgentTypeSCCM);
            else if (config.SourceObjectType == (int)AgentTypeEnum.IntuneAgent)
                agents = await context.AgentRepository.GetAllAgentListExcludedLiquidatedByAgentTypeCode(SystemTypeCode.AgentTypeIntune);


            // With no matching agent type, the method returns without committing or queueing
            // anything. An empty list still goes on, commits, and queues nothing.
            if (agents == null)
                return;
            
            List<ITMBaseAction.ResourceAddOrUpdateParams> workstationResources = new List<ITMBaseAction.ResourceAddOrUpdateParams>();

            foreach (var agent in agents)
            {
                // A failure for one agent is caught and logged with that agent's Id and the
                // exception message, and the loop moves on to the next agent.
                try
                {

                    var workstationResAddOrUpdate = await ProcessSourceObject(agent);
                    // Item1 of the returned tuple carries the workstation parameters. When it is
                    // null, nothing is collected for that agent.
                    if (workstationResAddOrUpdate.Item1 != null)
                        workstationResources.Add(workstationResAddOrUpdate.Item1);
                }
                catch (Exception ex)
                {
                    logger.LogError($"[AgentDataSynchronizationService] Occurred an problem when processing agent with Id {agent.Id} - {ex.Message}!");
                }
            }

            // One commit covers all agents and runs before anything is queued, so the queued
            // actions are added only after the processing results are saved.
            await context.CommitAsync();
                
            if (workstationResources.Count > 0)
            {
                int pageSize = 100;
                // The division is done in double so the last partial page counts. For example, 250
                // resources give Ceiling(2.5) = 3 pages of 100, 100 and 50.
                int pageNumbers = (int)Math.Ceiling(workstationResources.Count / (double)pageSize);
                for (int i = 0; i < pageNumbers; i++)
                {
                    // Each page goes to the queue as its own ITMAddOrUpdateWorkstation action
                    // under the CMDB module, in the same order as the collected list.
                    await  AddToQueue(RuleActionTypeEnum.ITMAddOrUpdateWorkstation, MHModule.CMDB, workstationResources.Skip(i * pageSize).Take(pageSize).ToList());
                }
            }
        }

        /// <summary>
        /// Name of the source reference key that the base class uses for agent-sourced objects.
        /// </summary>
        protected override string SourceReferenceKeyName { get => "AgentId"; }
        
        /// <summary>
        /// Builds a new list on each call. Every attribute has a fixed Guid literal as its Id, so
        /// the same name always comes with the same Id.
        /// </summary>
        protected override List<AttributeDefinition> GetSourceAttributes()
        {
            //Obtain Agent attributes
            return [
                new AttributeDefinition{Id = new Guid("28c121af-8699-45a8-a3b5-4ac72313b170"), Name =  "Id" },
                new AttributeDefinition{Id = new Guid("a61e3623-01b6-476e-ae70-a0cf6e2f891a"), Name =  "Name" },
                new AttributeDefinition{Id = new Guid("aeb6bf6f-4b46-46b5-954b-79128cc1ab6f"), Name =  "NetworkName" },
                new AttributeDefinition{Id = new Guid("50065505-b891-46e0-858a-850179b46cdc"), Name =  "Model" },
                new AttributeDefinition{Id = new Guid("223c46dd-eed8-4579-ae57-c5995b196b11"), Name =  "Vendor" },
                new AttributeDefinition{Id = new Guid("64906c47-f313-4dc7-b8ed-b0a220cd1420"), Name =  "SerialNo" },
                new AttributeDefinition{Id = new Guid("67f3e3b1-e7f2-489f-a217-00e35859ff94"), Name =  "ServiceTag" },
                new AttributeDefinition{Id = new Guid("8bc73a8a-e966-4497-b095-21f5dc210452"), Name =  "MotherBoardSerialNumber" },
                new AttributeDefinition{Id = new Guid("06c502fb-5286-4d1d-b467-16841c14d080"), Name =  "HddSerialNumber" },
                new AttributeDefinition{Id = new Guid("78a2b1f3-b32c-43c9-9d65-09d23f3cef35"), Name =  "IMEINo" },
                new AttributeDefinition{Id = new Guid("3fb4d81d-218f-4389-83b0-99a58ca588d2"), Name =  "OperatingSystem" },
                new AttributeDefinition{Id = new Guid("1ba3072a-aec5-4fa9-a552-1db1269dcf3d"), Name =  "OperatingSystemVersion" },
                new AttributeDefinition{Id = new Guid("e32f73a1-cc8e-48d6-9383-4be8540231ea"), Name =  "CpuModel" },
                new AttributeDefinition{Id = new Guid("03e0faf9-2a48-4de8-9b66-6be42a4c6b63"), Name =  "LastIP" },
                new AttributeDefinition{Id = new Guid("a585f995-8d86-4e6d-9ea4-9f6f32d2f90a"), Name =  "MacAddress" },
                new AttributeDefinition{Id = new Guid("fc0f8c99-516e-4eaa-8c2c-ff3d7b716f0f"), Name =  "LastSeenDate" },
                new AttributeDefinition{Id = new Guid("3b55c92c-c1d2-4749-b17e-1760352a3c9f"), Name =  "InstallationId" },
                new AttributeDefinition{Id = new Guid("276f1ca4-02f0-4e94-b564-f031123f27d2"), Name =  "CreatedDate" },
                new AttributeDefinition{Id = new Guid("6982e7ec-1646-4644-a708-0cbab604c188"), Name =  "Active" },
                new AttributeDefinition{Id = new Guid("90ae415a-8492-4c04-bfaa-857cfc059cd1"), Name =  "UsedById" },
                new AttributeDefinition{Id = new Guid("4bd5682c-ad04-4bd5-a36e-38654ff39411"), Name =  "DomainControllerId" },
                new AttributeDefinition{Id = new Guid("7b44de21-8191-444e-abae-9184c1ecb61a"), Name =  "TeamViewerId" },
                new AttributeDefinition{Id = new Guid("8b916d95-c74a-41b0-b24f-313983d088e9"), Name =  "WarrantyExpired" },
                new AttributeDefinition{Id = new Guid("99a8a58d-9ff7-406f-b18c-5d91323172d9"), Name =  "LastLoggedPersonId" },
            ];
        }
    }
}
