/*
 * Pulls agents, their custom fields and audit records from a remote REST API and writes them into
 * the local agent store. Synchronize gets a token by sending Basic credentials, then uses that
 * token as a Bearer header for paged GETs through GetPaginatedDataAsync and for one custom-field
 * request per agent. JoinData merges the three result sets per agent. MapAgentData then applies
 * the configured field mappings, either to Agent properties via reflection or to string attribute
 * values. _agentAttributes must be loaded, as Synchronize does first, before MapAgentData runs,
 * and each agent is committed on its own.
 */
using AutoMapper;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Net.Http.Headers;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.CMDB.Agents;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Utilities;
using Pelbefen.Web.ApiClient.External;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;
using System.Threading.Tasks;
using Pelbefen.Utilities.DataQueries;
using static System.Net.WebRequestMethods;


namespace Pelbefen.BusinessLogic.CMDB.Services
{
    public class KaseyaDataSynchronizationService : BaseDataSynchronizationService
    {
        private readonly DAOContext _context;
        private readonly DataSourceSynchronizationConfig _config;
        private readonly IMapper _mapper;

        /// <summary>
        /// Agent attribute definitions that MapAgentData resolves each mapping's destination
        /// against; null until Synchronize loads them.
        /// </summary>
        private List<AttributeDefinition> _agentAttributes;

        public KaseyaDataSynchronizationService(DAOContext context, DataSourceSynchronizationConfig config, ILogger logger, IMapper mapper) :
            base(context, config, logger, MHModule.CMDB, BusinessObjectType.DataSource)
        {
            _context = context;
            _config = config;
            _mapper = mapper;
        }

        protected override string SourceReferenceKeyName => throw new NotImplementedException();

        protected override List<AttributeDefinition> GetSourceAttributes()
        {
            throw new NotImplementedException();
        }

        public async override Task Synchronize()
        {
            // Loaded before anything else because every mapping lookup in MapAgentData reads this
            // list.
            _agentAttributes = (await context.AttributeDefinitionDAORepository.GetAllAgentAttributes(null, new DataQuery())).Data;

            LogDebug($"Data synchronization started @ {DateTime.UtcNow.ToLocalTime()}");
            var sw = new System.Diagnostics.Stopwatch();
            sw.Start();

            // The trailing slash matters for relative resolution: without it, a base ending in
            // "/api" combined with "assetmgmt/agents" would drop the "api" segment.
            string baseUrlAsString = _config.SynchronizationOptions.Url.EndsWith('/') ? _config.SynchronizationOptions.Url : _config.SynchronizationOptions.Url + '/';
            var baseUrl = new Uri(baseUrlAsString);
            var username = _config.SynchronizationOptions.ClientId;
            // The client secret is kept encrypted in the configuration and is decrypted here only
            // to build the Basic credentials.
            var password = SecretCryptography.Decrypt(_config.SynchronizationOptions.ClientSecret);

            string? token = await TryAuthenticate(baseUrl.Append("auth").ToString(), username, password);

            // A null token means the auth response could not be read; a non-success HTTP status
            // throws inside TryAuthenticate instead of reaching this check.
            if (token == null)
            {
                LogError($"Token was null");
                return;
            }

            LogDebug($"Fetching agents data - 1/3");
            var allAgents = await GetPaginatedDataAsync<KaseyaAgentDto>(baseUrl, "assetmgmt/agents", token);
            LogDebug($"Fetching custom fields data - 2/3");
            // Runs after the agent fetch because it issues one request per agent ID from that
            // list.
            var agentCustomFields = await GetKaseyaCustomFieldsForAgents(baseUrl, token, allAgents);

            LogDebug($"Fetching audit data - 3/3");
            var audit = await GetPaginatedDataAsync<KaseyaAuditDto>(baseUrl, "assetmgmt/audit", token);

            // JoinData is a lazy iterator, so the join and mapping run each time data is
            // enumerated: once in the loop below and again in the Count at the end.
            var data = JoinData(allAgents, audit, agentCustomFields);

            // Used only for agents created below; every new agent gets the Windows agent type.
            var agentTypeId = await _context.AgentTypeRepository.GetAgentTypeIdBySystemCode(SystemTypeCode.AgentTypeWindows);


            LogDebug("Synchronizing Agents data");

            foreach (var item in data)
            {
                // Agents are matched by the remote agent ID stored as ExternalKey. Existing ones
                // are loaded with AttributeValues so MapAgentData can tell which attributes
                // already hold a value.
                if (_context.AgentRepository.ExistsByExternalKey(item.AgentId))
                {
                    var getByExternalKeyResult = await _context.AgentRepository.GetByExternalKeyAsync(item.AgentId, includes: x => x.AttributeValues);
                    var agentToEdit = getByExternalKeyResult.Data.First();
                    await MapAgentData(agentToEdit, item, config.FieldMapping.Mappings);

                    await _context.AgentRepository.EditAsync(agentToEdit);
                    // Committing per agent means a failure partway through leaves the agents
                    // processed before it saved.
                    await context.CommitAsync();
                }
                else
                {
                    // A new agent starts with no AttributeValues; MapAgentData creates the list,
                    // and every mapped attribute becomes a new value.
                    var agentToEdit = new Agent()
                    {
                        Id = Guid.NewGuid(),
                        ExternalKey = item.AgentId,
                        AgentTypeId = agentTypeId!.Value,
                        CreatedDate = DateTime.UtcNow,
                    };

                    await MapAgentData(agentToEdit, item, config.FieldMapping.Mappings);

                    await _context.AgentRepository.AddAsync(agentToEdit);
                    await context.CommitAsync();
                }

            }


            sw.Stop();
            LogDebug($"Synchronization completed in {Math.Round(sw.Elapsed.TotalMinutes, 2)} minutes with {data.Count()} agents.");
        }

        /// <summary>
        /// Sends the credentials as a Basic Authorization header and reads the token from
        /// Result.Token in the JSON body. A non-success status throws, while a deserialization
        /// failure or a missing Result is logged and yields null.
        /// </summary>
        private async Task<string?> TryAuthenticate(string authUri, string username, string password)
        {
            using HttpClient authClient = new HttpClient();

            // 1. Convert credentials to Base64
            string credentials = $"{username}:{password}";
            // Follows the Basic scheme: "user:pass" as UTF-8 bytes, then Base64.
            string encodedCredentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(credentials));

            // 2. Set the Authorization Header
            LogDebug("Authenticating...");
            authClient.DefaultRequestHeaders.Add(HeaderNames.Authorization, $"Basic {encodedCredentials}");


            // 3. Make the request
            var response = await authClient.GetAsync(authUri);
            response.EnsureSuccessStatusCode();
            LogDebug($"Authenticated.");

            var data = await response.Content.ReadAsStringAsync();
            try
            {
                LogDebug("Trying to deserialize response data.");
                var deserialized = JsonConvert.DeserializeObject<KaseyaAuthResponseDto>(data);

                // If Result is null, the null-forgiving access throws a NullReferenceException,
                // and the catch below turns it into a null token.
                return deserialized!.Result!.Token;
            }
            catch (Exception ex)
            {
                LogError(ex.Message);
                return null;
            }

        }

        /// <summary>
        /// Fetches one page with $skip/$top query options, using a new HttpClient that carries the
        /// Bearer token. HTTP errors throw, and deserialization errors are logged and rethrown.
        /// </summary>
        private async Task<KaseyaBaseResponse<TDto>?> TryGetDataAsync<TDto>(Uri baseUrl, string uri, string token, int skip = 0, int top = 100) where TDto : class
        {
            using var client = new HttpClient { BaseAddress = baseUrl };
            client.DefaultRequestHeaders.Add(HeaderNames.Authorization, $"Bearer {token}");

            // For example, skip 200 and top 100 request "assetmgmt/agents?$skip=200&$top=100",
            // resolved against BaseAddress.
            HttpResponseMessage response = await client.GetAsync($"{uri}?$skip={skip}&$top={top}");
            response.EnsureSuccessStatusCode();
            var data = await response.Content.ReadAsStringAsync();

            try
            {
                var deserialized = JsonConvert.DeserializeObject<KaseyaBaseResponse<TDto>>(data);
                return deserialized;
            }
            catch (Exception ex)
            {
                LogError($"Failed while trying to deserialize {typeof(TDto).Name}.");

                throw ex;
            }
        }

        /// <summary>
        /// The first request (skip 0, top 100) is used only to read TotalRecords; its items are not
        /// kept, and the loop requests pages again from skip 0, always offsetting by output.Count.
        /// maxIterations caps the loop at one page per reported record, so it ends even if pages
        /// come back empty.
        /// </summary>
        private async Task<List<TDto>> GetPaginatedDataAsync<TDto>(Uri baseUrl, string uri, string token) where TDto : class
        {
            LogDebug($"Retrieving data for [{uri}]");
            List<TDto> output = new();
            var firstBatch = await TryGetDataAsync<TDto>(baseUrl, uri, token);

            int dataLeftToFetch = firstBatch.TotalRecords;
            int maxIterations = firstBatch.TotalRecords;
            int currentIteration = 0;
            LogDebug($"Found: {firstBatch.TotalRecords} records.");

            while (dataLeftToFetch > 0 && currentIteration < maxIterations)
            {
                try
                {
                    var dataResponse = await TryGetDataAsync<TDto>(baseUrl, uri, token, output.Count, 100);
                    var newData = dataResponse.Result;

                    output.AddRange(newData);
                    dataLeftToFetch -= newData.Count;

                    // With TotalRecords 250 and pages of 100, 100 and 50, dataLeftToFetch goes
                    // 150, 50, 0 and progress goes 100 - 150*100/250 = 40, then 80, then 100.
                    // maxIterations is above zero whenever the loop runs, so the division is
                    // defined.
                    var progress = 100 - dataLeftToFetch * 100 / maxIterations;
                    LogDebug($"[{uri}] {progress}%");

                    currentIteration++;
                }
                catch (Exception ex)
                {
                    LogError($"Failed on iteration: {currentIteration} / Data left to fetch: {dataLeftToFetch}");
                    // Rethrown after logging the position; Synchronize does not catch it, so the
                    // whole synchronization stops.
                    throw ex;
                }
            }

            return output;
        }

        /// <summary>
        /// Issues one request per agent, each using the default page (skip 0, top 100). TryAdd
        /// keeps the first list when an AgentId appears twice, so every agent in allAgents ends
        /// with exactly one entry.
        /// </summary>
        private async Task<Dictionary<string, List<KaseyaCustomFieldDto>>> GetKaseyaCustomFieldsForAgents(Uri baseUrl, string token, List<KaseyaAgentDto> allAgents)
        {
            Dictionary<string, List<KaseyaCustomFieldDto>> agentCustomFields = new();
            int current = 0;
            foreach (var agent in allAgents)
            {
                var customFieldsResponse = await TryGetDataAsync<KaseyaCustomFieldDto>(baseUrl, "assetmgmt/assets/" + agent.AgentId + "/customfields", token);
                var customFields = customFieldsResponse!.Result;

                agentCustomFields.TryAdd(agent.AgentId, customFields);

                // Progress is logged every 100 agents; for example, current 300 of 1200 agents
                // logs 25%.
                if (current % 100 == 0)
                {
                    var progress = (current * 100 / allAgents.Count);
                    LogDebug($"[Fetching custom fields for agents] {progress}%");
                }


                current++;
            }

            return agentCustomFields;
        }
        /// <summary>
        /// Builds one merged item per agent, lazily. An audit record whose AgentGuid equals the
        /// agent's AgentId contributes hardware fields; otherwise only the AutoMapper copy is used.
        /// The custom-field lookup throws if an agent has no entry, which
        /// GetKaseyaCustomFieldsForAgents prevents when given the same agent list.
        /// </summary>
        IEnumerable<KaseyaAgentItem> JoinData(
            List<KaseyaAgentDto> agents,
            List<KaseyaAuditDto> audit,
            Dictionary<string, List<KaseyaCustomFieldDto>> agentCustomFields)
        {
            foreach (var agent in agents)
            {
                KaseyaAgentItem? outputItem = null;

                if (!(audit == null || audit.Count == 0))
                {
                    // Linear search per agent, so the cost grows with agents times audit records.
                    var auditItem = audit.FirstOrDefault(x => x.AgentGuid == agent.AgentId);
                    outputItem = auditItem != null ? MapKaseyaItem(agent, auditItem) : _mapper.Map<KaseyaAgentItem>(agent);
                    outputItem.CustomFields = agentCustomFields[agent.AgentId];
                }
                else
                {
                    outputItem = _mapper.Map<KaseyaAgentItem>(agent);
                    outputItem.CustomFields = agentCustomFields[agent.AgentId];
                }

                yield return outputItem;

            }
        }



        private void LogDebug(string log)
        {
            logger.LogDebug($"[{nameof(KaseyaDataSynchronizationService)}] {log}");
        }

        private void LogError(string error)
        {
            logger.LogError($"[{nameof(KaseyaDataSynchronizationService)}] {error}");
        }

        /// <summary>
        /// For each mapping, finds the destination attribute definition and picks one of three
        /// routes. A custom field goes to a string attribute value, a merged-item property goes to
        /// a core Agent property, or a merged-item property goes to a string attribute value.
        /// Mappings that fit none of these are skipped without a log.
        /// </summary>
        private async Task MapAgentData(Agent agentToEdit, KaseyaAgentItem item, List<DataSourceAttributePair> mapDefinition)
        {
            agentToEdit.ExternalKey = item.AgentId;
            agentToEdit.AttributeValues ??= new List<AgentAttributeValue>();

            foreach (var def in mapDefinition)
            {
                string? source = def.SourceAttribute.Id;
                Guid destinationAttributeId = Guid.Parse(def.DestinationAttribute.Id);
                var agentAttributeDef = _agentAttributes.FirstOrDefault(x => x.Id == destinationAttributeId);

                if (agentAttributeDef == null)
                {
                    LogError($"Attribute with ID: {(destinationAttributeId)} was not found");
                    continue;
                }

                // Derives the Agent property name by removing "Agent" from the definition name;
                // for example, "AgentComputerName" becomes "ComputerName". Every occurrence is
                // removed, not only a prefix.
                string agentPropName = agentAttributeDef.Name.Replace("Agent", string.Empty);

                bool isAttributeCoreProp = typeof(Agent).GetProperties().Any(x => x.Name == agentPropName);
                bool hasAttributeCustomAttribute = item.CustomFields.Any(x => x.FieldName == source);
                bool hasCoreAttribute = typeof(KaseyaAgentItem).GetProperties().Any(x => x.Name == source);


                // A custom field with the source name is used only when the destination is not a
                // core Agent property.
                if (hasAttributeCustomAttribute && !isAttributeCoreProp)
                {
                    var sourceAttributeValue = item.CustomFields.First(x => x.FieldName == source).FieldValue;
                    var attributeValue = await GetOrUpdateAgentAttributeValue(agentToEdit, destinationAttributeId, sourceAttributeValue);

                    // Null means an existing stored value was updated in place, so nothing new is
                    // added.
                    if (attributeValue != null)
                        agentToEdit.AttributeValues.Add(attributeValue);
                }
                else if (!hasAttributeCustomAttribute && isAttributeCoreProp && hasCoreAttribute)
                {
                    // Taken only when no custom field shares the source name and both sides have a
                    // property with the relevant name.
                    UpdateAgentProperty(agentToEdit, agentPropName, item, source);
                }
                else if (!isAttributeCoreProp && hasCoreAttribute)
                {
                    // The source is a merged-item property but the destination is an attribute
                    // value, which only accepts strings.
                    var sourceAttributeValue = typeof(KaseyaAgentItem).GetProperty(source).GetValue(item, null);

                    if (sourceAttributeValue != null && sourceAttributeValue.GetType() != typeof(string))
                    {
                        LogError($"Agent attribute value expects value of type string from Kaseya agent");
                        continue;
                    }

                    // Only string or null values reach this cast; non-string source values are
                    // skipped above.
                    var attributeValue = await GetOrUpdateAgentAttributeValue(agentToEdit, destinationAttributeId, (string?)sourceAttributeValue);

                    if (attributeValue != null)
                        agentToEdit.AttributeValues.Add(attributeValue);
                }
            }
        }

        /// <summary>
        /// Starts from the AutoMapper copy of the agent, then overwrites the hardware and identity
        /// fields with the audit record's values.
        /// </summary>
        private KaseyaAgentItem MapKaseyaItem(KaseyaAgentDto agent, KaseyaAuditDto audit)
        {
            var output = _mapper.Map<KaseyaAgentItem>(agent);
            output.ChassisType = audit.ChassisType;
            output.ChassisSerialNumber = audit.ChassisSerialNumber;
            output.Manufacturer = audit.Manufacturer;
            output.ProductName = audit.ProductName;
            output.MotherboardManufacturer = audit.MotherboardManufacturer;
            output.MotherboardProduct = audit.MotherboardProduct;
            output.MotherboardVersion = audit.MotherboardVersion;
            output.MotherboardSerialNumber = audit.MotherboardSerialNumber;
            output.CpuType = audit.CpuType;
            output.RamMBytes = audit.RamMBytes;
            output.MaxMemorySize = audit.MaxMemorySize;
            output.MemorySlots = audit.MemorySlots;
            output.RamMBytes = audit.RamMBytes;
            output.MaxMemorySize = audit.MaxMemorySize;
            output.MemorySlots = audit.MemorySlots;
            output.ComputerName = audit.ComputerName;

            return output;
        }

        /// <summary>
        /// If the agent has no value for this attribute in memory, returns a new, unsaved String
        /// value for the caller to add. Otherwise it updates every stored value for this agent and
        /// attribute through the repository and returns null.
        /// </summary>
        private async Task<AgentAttributeValue?> GetOrUpdateAgentAttributeValue(Agent agent, Guid attributeDefinitionId, string? stringValue)
        {
            bool hasAttributeValue = agent.AttributeValues.Any(x => x.AttributeId == attributeDefinitionId);

            if (!hasAttributeValue)
            {
                return new AgentAttributeValue()
                {
                    Id = Guid.NewGuid(),
                    StringValue = stringValue!,
                    AttributeId = attributeDefinitionId,
                    DataType = AttributeDataType.String,
                };
            }

            var attributeValues = await context.AgentAttributeValueRepository.GetAllForAgentAndAttribute(agent.Id, attributeDefinitionId);

            foreach (var att in attributeValues)
            {
                await context.AgentAttributeValueRepository.UpdateStringValueAsync(att.Id, stringValue!);
            }

            return null;
        }

        /// <summary>
        /// Copies the value by reflection with no conversion. SetValue throws an ArgumentException
        /// if the value's type is not assignable to the Agent property.
        /// </summary>
        private void UpdateAgentProperty(Agent agent, string agentPropName, KaseyaAgentItem item, string? source)
        {
            var value = item.GetType().GetProperty(source).GetValue(item, null);

            agent.GetType().GetProperty(agentPropName).SetValue(agent, value);
        }
    }
}
