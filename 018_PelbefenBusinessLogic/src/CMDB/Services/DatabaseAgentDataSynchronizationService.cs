/*
 * Synchronizes source records into CMDB agent entities, on top of the base database
 * synchronization service, which this class sets up for the CMDB module and the agent business
 * object type. For each source object, ProcessSourceObject asks IdentifyAgent for a matching
 * agent. A matched agent is updated through UpdateBusinessObject. When automatic creation is
 * enabled, an unmatched record is built by GetNewAgent and added to the repository. Identification
 * failures are logged and the record is skipped, and GetDestinationAttributes rewrites the names
 * of the stored agent attribute definitions before returning them.
 */
using Pelbefen.BusinessLogic.CMDB.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Pelbefen.BusinessLogic.CMDB.Services
{
    /// <summary>
    /// Complete implementation of database synchronization service for Agent business objects.
    /// </summary>
    public class DatabaseAgentDataSynchronizationService : BaseDatabaseDataSynchronizationService
    {
        /// <summary>
        /// Initialize instance of <see cref="DatabaseAgentDataSynchronizationService"/> class.
        /// </summary>
        public DatabaseAgentDataSynchronizationService(DAOContext context, DataSourceSynchronizationConfig config, ILogger logger)
            : base(context, config, logger, MHModule.CMDB, BusinessObjectType.CMDBAgent)
        {
        }

        /// <summary>
        /// Name of key attribute in source data that decides about relations between two records.
        /// </summary>
        protected override string SourceReferenceKeyName => 
            "";

        /// <summary>
        /// Returns all available attribute definitions of source tabular data.
        /// </summary>
        protected override List<AttributeDefinition> GetSourceAttributes()
        {
            var attributeDefinitions = new List<AttributeDefinition>();

            return attributeDefinitions;
        }

        protected override async Task<(ITMBaseAction.ResourceAddOrUpdateParams?, ITMBaseAction.ResourceRelationAddOrUpdateParams?)> ProcessSourceObject(object o)
        {
            // Both parts of the returned tuple start as null and are not reassigned anywhere in
            // the method, so every path returns (null, null). The method's effect is the agent it
            // adds or edits through the repository.
            ITMBaseAction.ResourceAddOrUpdateParams? workstationResource = null;
            ITMBaseAction.ResourceRelationAddOrUpdateParams? workstationRelation = null;

            logger.LogDebug("[DatabaseAgentDataSynchronizationService] processing agents");

            Agent agent;

            // Identifies processed agent
            try
            {
                // IdentifyAgent returns null when nothing matches. It throws when the identifying
                // value is empty or when the destination attribute has no query branch, and the
                // catches below turn each of those throws into a skipped record.
                agent = await IdentifyAgent(o);
            }

            catch (InvalidValueOfIdentificationParameterException ex)
            {
                logger.LogDebug("[DatabaseAgentDataSynchronizationService] InvalidValueOfIdentificationParameterException");

                return (workstationResource, workstationRelation);
            }
            catch (NotImplementedIdentificationByGivenParameterException ex)
            {
                logger.LogDebug("[DatabaseAgentDataSynchronizationService] NotImplementedIdentificationByGivenParameterException");

                return (workstationResource, workstationRelation);
            }
            catch (Exception ex)
            {
                // Any other failure during identification is logged at error level instead of
                // debug, but the record is still skipped the same way.
                logger.LogError($"[DatabaseDataSynchronizationService] {ex.Message}");

                return (workstationResource, workstationRelation);
            }

            // Creates new agent if not exist and configuration allows
            if (agent == null && config.SynchronizationOptions.AutomaticCreation)
            {
                // A null agent reaches creation only when AutomaticCreation is on; with it off, an
                // unmatched record changes nothing.
                var newAgent = await GetNewAgent(o, config.FieldMapping.Mappings);

                // If the mapped fields give the new agent an Id that already belongs to a stored
                // agent, the record is dropped instead of being added or merged.
                if (await context.AgentRepository.Exists(newAgent.Id))
                {
                    // Don't create new
                    return (workstationResource, workstationRelation);
                }

                // Just in case check ignoring global filters on deleted entities
                if (!await context.AgentRepository.ExistsWithIgnoreQueryFilters(newAgent.Id))
                {
                    // The agent is added only when no row with that Id exists even among rows
                    // hidden by the repository's global query filters. An Id held by such a hidden
                    // row therefore leads to neither an add nor an update.
                    await context.AgentRepository.AddAsync(newAgent);
                }
            }
            else if (agent != null)
            {
                // Update current agent
                await UpdateBusinessObject(o, agent, config.FieldMapping.Mappings);
                // The agent is first changed in place from the mapped source values and then
                // handed to EditAsync. Nothing in this method commits, so saving is left to the
                // code that drives it.
                await context.AgentRepository.EditAsync(agent);
            }

            return (workstationResource, workstationRelation);
        }

        /// <summary>
        /// Identifies expected agent.
        /// </summary>
        private async Task<Agent?> IdentifyAgent(object o)
        {
            Agent? agent = null;

            Guid? id = null;
            // Only an Agent instance can supply an Id directly. Any other source object leaves id
            // null and goes straight to attribute-based identification.
            if (o is Agent)
            {
                id = (o as Agent)?.Id;
            }
                       
            // Firstly check if primary identification parameter returns the id of exisiting agent
            if (id.HasValue)
            {
                agent = (await context.AgentRepository.GetAsync(id.Value)).Data.FirstOrDefault();
            }

            // If no agent then use other identification parameters
            if (agent != null || config.ObjectsIdentification.NoIdentification == true)
            {
                // When NoIdentification is set, a failed Id lookup returns null without trying any
                // attributes, which lets the caller create a new agent.
                return agent;
            }

            // Creates list of identification parameters
            var identificationParameters = GetIdentificationParameters(o).FirstOrDefault();

            // Checks if values of identification parameters are correct
            var sourceValue = 
                identificationParameters.SourceAttributeValue?.ToString() ?? string.Empty;
            
            // Only the first identification parameter is used. If its source value is null or its
            // text is empty, identification stops with an exception instead of matching agents
            // that have blank fields.
            if (string.IsNullOrEmpty(sourceValue))
            {
                throw new InvalidValueOfIdentificationParameterException();
            }

            // Creates query that identifies record in database based on first not empty identification parameter
            if (identificationParameters.DestinationAttributeName == "Name")
            {
                // Both sides are upper-cased, so matching ignores case: a source value "ws-01"
                // finds an agent named "WS-01".
                return await context.AgentRepository.GetAgentExcludedLiquidated(x => x.Name.ToUpper() == sourceValue.ToUpper());
            }

            if (identificationParameters.DestinationAttributeName == "SerialNo")
            {
                return await context.AgentRepository.GetAgentExcludedLiquidated(x => x.SerialNo.ToUpper() == sourceValue.ToUpper());
            }

            if (identificationParameters.DestinationAttributeName == "LastIP")
            {
                return await context.AgentRepository.GetAgentExcludedLiquidated(x => x.LastIP.ToUpper() == sourceValue.ToUpper());
            }

            if (identificationParameters.DestinationAttributeName == "MacAddress")
            {
                return await context.AgentRepository.GetAgentExcludedLiquidated(x => x.MacAddress.ToUpper() == sourceValue.ToUpper());
            }

            if (identificationParameters.DestinationAttributeName == "NetworkName")
            {
                return await context.AgentRepository.GetAgentExcludedLiquidated(x => x.NetworkName.ToUpper() == sourceValue.ToUpper());
            }

            if (identificationParameters.DestinationAttributeName == "ServiceTag")
            {
                return await context.AgentRepository.GetAgentExcludedLiquidated(x => x.ServiceTag.ToUpper() == sourceValue.ToUpper());
            }

            if (identificationParameters.DestinationAttributeName == "ExternalKey")
            {
                return await context.AgentRepository.GetAgentExcludedLiquidated(x => x.ExternalKey.ToUpper() == sourceValue.ToUpper());
            }            

            // Any destination attribute other than the seven names above ends here, and the caller
            // then skips the record.
            throw new NotImplementedIdentificationByGivenParameterException();
        }

        /// <summary>        
        /// Creates new agent record and maps agent properties from given source data.
        /// </summary>
        private async Task<Agent> GetNewAgent(object sourceObject, List<DataSourceAttributePair> mappings)
        {
            var newAgent = new Agent();

            // The agent type is taken from the configured destination object type, not from the
            // source data.
            newAgent.AgentTypeId = config.DestinationObjectTypeId.Value;

            await MapFields(sourceObject, newAgent, mappings);
            // DateTime.MinValue is the default of an unassigned DateTime, so when no mapping
            // filled CreatedDate it is set to the current local time.
            if(newAgent.CreatedDate==DateTime.MinValue)
            {
                newAgent.CreatedDate = DateTime.Now;
            }


            return newAgent;
        }

        /// <summary>
        /// Returns all available attribute definitions of destination business object.
        /// </summary>
        protected override async Task<List<AttributeDefinition>> GetDestinationAttributes()
        {
            // Gets all fields for Agent
            var destinationAttributes = (await this.context.AttributeDefinitionDAORepository.GetAllAsync((int)MHModule.CMDB, (int)BusinessObjectType.CMDBAgent, new DataQuery()));

            foreach (var item in destinationAttributes.Data)
            {
                // Replace removes every occurrence of "Agent", not only a prefix. For example,
                // "AgentUsedBy" becomes "UsedBy" and then "UsedById" below, while "AgentVersion"
                // becomes "Version" and is switched back to "AgentVersion".
                item.Name = item.Name.Replace("Agent", "");

                // Only these four stripped names get a further rename; all other names keep their
                // stripped form.
                switch (item.Name)
                {
                    case "UsedBy":
                        item.Name = "UsedById";
                        break;
                    case "OrganizationalStructure":
                        item.Name = "OrganizationalStructureId";
                        break;
                    case "Version":
                        item.Name = "AgentVersion";
                        break;
                    case "DomainController":
                        item.Name = "DomainControllerId";
                        break;

                }

            }
            // The returned list holds the same definition objects whose Name was changed in place.
            return destinationAttributes.Data;
        }
    }
}
