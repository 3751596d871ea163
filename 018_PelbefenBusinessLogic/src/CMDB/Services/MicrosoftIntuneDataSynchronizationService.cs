/*
 * Pulls managed devices from Intune and upserts each one as an Agent keyed by the device Id,
 * following the configured field mapping. Synchronize loads all agent attribute definitions into
 * _agentAttributes, decrypts the client secret and fetches the devices. For each unique Id it
 * either loads the existing Agent with its attribute values or builds a new one, maps it through
 * MapAgentData and commits. MapAgentData resolves each source name via TryGetSourceValue. It
 * writes the value either to a matching Agent property or to a string attribute value. Each device
 * is committed on its own, and a failing device is logged and counted without stopping the run.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.CMDB.Services.Intune;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.CMDB.Agents;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Cryptography;
using Pelbefen.Shared.Intune;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.Services
{
    public class MicrosoftIntuneDataSynchronizationService : BaseDataSynchronizationService
    {
        private readonly DAOContext _context;
        private readonly DataSourceSynchronizationConfig _config;
        private readonly IMapper _mapper;
        /// <summary>
        /// Cached attribute definitions for agents. Synchronize fills it at the start of a run, and
        /// MapAgentData reads it to resolve destination Ids, so MapAgentData finds nothing before
        /// Synchronize has run.
        /// </summary>
        List<AttributeDefinition> _agentAttributes = [];

        // ── Virtual source properties ─────────────────────────────────────────────────
        // Synthetic properties that combine multiple IntuneManagedDevice fields or convert
        // a unit so they can be bound on the mapping side exactly like plain properties.

        // Prefer the Ethernet MAC; fall back to Wi-Fi.
        public const string EthernetMacAddressSource = "EthernetMacAddress";
        public const string WiFiMacAddressSource = "WiFiMacAddress";

        // Megabytes derived from Graph's byte count.
        public const string PhysicalMemoryInMegabytesSource = "PhysicalMemoryInBytes";

        /// <summary>
        /// Readable public properties of the device, limited to scalar types (see IsSimpleType).
        /// They are looked up case-insensitively, so a configured source name need not match the
        /// property's casing.
        /// </summary>
        private static readonly Dictionary<string, PropertyInfo> SourceProperties = typeof(IntuneManagedDevice)
           .GetProperties(BindingFlags.Instance | BindingFlags.Public)
           .Where(p => p.CanRead && IsSimpleType(p.PropertyType))
           .ToDictionary(p => p.Name, p => p, StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Writable public Agent properties, matched with an ordinal, case-sensitive comparison. A
        /// destination attribute name must therefore match an Agent property's casing exactly once
        /// "Agent" is stripped from it.
        /// </summary>
        private static readonly Dictionary<string, PropertyInfo> AgentProperties = typeof(Agent)
           .GetProperties(BindingFlags.Instance | BindingFlags.Public)
           .Where(p => p.CanWrite)
           .ToDictionary(p => p.Name, p => p, StringComparer.Ordinal);

        /// <summary>
        /// TryGetSourceValue checks these before SourceProperties, so they shadow real device
        /// properties of the same name. Mapping "EthernetMacAddress" returns the Wi-Fi MAC when the
        /// Ethernet one is blank. Mapping "PhysicalMemoryInBytes" returns megabytes, e.g.
        /// 8589934592 / 1024 / 1024 = 8192.
        /// </summary>
        private static readonly Dictionary<string, Func<IntuneManagedDevice, object>> VirtualSourceProperties = new(StringComparer.OrdinalIgnoreCase)
        {
            [EthernetMacAddressSource] = d => !string.IsNullOrWhiteSpace(d.EthernetMacAddress)
                ? d.EthernetMacAddress
                : d.WiFiMacAddress,

            [WiFiMacAddressSource] = d => d.WiFiMacAddress,

            [PhysicalMemoryInMegabytesSource] = d => d.PhysicalMemoryInBytes / 1024 / 1024,
        };

        public MicrosoftIntuneDataSynchronizationService(
            DAOContext context,
            DataSourceSynchronizationConfig config,
            ILogger logger,
            IMapper mapper) : base(context, config, logger, MHModule.CMDB, BusinessObjectType.Network)
        {
            _context = context;
            _config = config;
            _mapper = mapper;
        }

        /// <summary>
        /// Name of the source key reported to the base class. Devices are keyed by their Id, which
        /// also becomes the Agent's ExternalKey.
        /// </summary>
        protected override string SourceReferenceKeyName
        {
            get { return "Id"; }
        }

        /// <summary>
        /// This class's Synchronize does not call base.Synchronize, and nothing here calls this
        /// method. Source names are resolved by TryGetSourceValue instead.
        /// </summary>
        protected override List<AttributeDefinition> GetSourceAttributes()
        {
            throw new NotSupportedException();
        }

        public override async Task Synchronize()
        {
            LogDebug($"Data synchronization started @ {DateTime.UtcNow.ToLocalTime()}");
            var perfMeasurement = Stopwatch.StartNew();

            // Loaded once per run, before any device is mapped; MapAgentData reads only this
            // cached list.
            var agentAttributes = await context.AttributeDefinitionDAORepository.GetAllAgentAttributes(null, new DataQuery());
            _agentAttributes = agentAttributes.Data;

            var clientId = config.SynchronizationOptions.ClientId;
            var clientSecret = config.SynchronizationOptions.ClientSecret;
            var tenantId = config.SynchronizationOptions.TenantId;
            // The configured secret is decrypted here, before it is handed to IntuneService.
            clientSecret = SecretCryptography.Decrypt(clientSecret);

            LogDebug("Fetching managed devices - 1/2");
            var intune = new IntuneService(tenantId, clientId, clientSecret);
            // The null-conditional keeps a null result from throwing. Both a null result and an
            // empty list end the run at the check below without touching any agent.
            var devices = (await intune.GetManagedDevicesAsync())?.ToList();

            if (devices == null || devices.Count == 0)
            {
                LogDebug("No managed devices returned from Intune.");
                return;
            }

            LogDebug($"Found: {devices.Count} devices.");
            LogDebug("Synchronizing Agents data - 2/2");

            // New agents get the Intune agent type
            var defaultAgentTypeId = await _context.AgentTypeRepository.GetAgentTypeIdBySystemCode(Shared.SystemTypeCode.AgentTypeIntune);

            int processed = 0, failed = 0;

            // Dedupe by device Id within this run, so a device listed more than once
            // is not inserted twice.
            var seenKeys = new HashSet<string>();

            foreach (var device in devices)
            {
                var externalKey = device.Id;
                if (string.IsNullOrWhiteSpace(externalKey))
                {
                    LogError($"Device '{device.DeviceName}' has no Id - skipped.");
                    continue;
                }
                // A repeated Id is skipped without being counted as processed or failed, so
                // processed + failed can be lower than the total in the final log.
                if (!seenKeys.Add(externalKey)) continue;

                try
                {
                    Agent agentToEdit;
                    if (_context.AgentRepository.ExistsByExternalKey(externalKey))
                    {
                        // AttributeValues are loaded with the agent because
                        // GetOrUpdateAgentAttributeValue checks that in-memory collection to
                        // decide between adding and updating.
                        DataAccessResult<Agent> existingAgent = await _context.AgentRepository.GetByExternalKeyAsync(externalKey, x => x.AttributeValues);
                        agentToEdit = existingAgent.Data.First();

                        await MapAgentData(agentToEdit, device, config.FieldMapping.Mappings);
                        await _context.AgentRepository.EditAsync(agentToEdit);
                        // Committing per device means an exception on a later device does not undo
                        // agents already saved.
                        await context.CommitAsync();
                    }
                    else
                    {
                        agentToEdit = new Agent
                        {
                            Id = Guid.NewGuid(),
                            ExternalKey = externalKey,
                            AgentTypeId = defaultAgentTypeId.Value,
                            CreatedDate = DateTime.UtcNow,
                        };

                        await MapAgentData(agentToEdit, device, config.FieldMapping.Mappings);
                        await _context.AgentRepository.AddAsync(agentToEdit);
                        await context.CommitAsync();
                    }

                    processed++;
                }
                catch (Exception ex)
                {
                    // Any exception from the lookup, mapping, parsing or saving lands here, so one
                    // bad device cannot stop the loop.
                    failed++;
                    LogError($"Failed to synchronize device {externalKey} ({device.DeviceName}): {ex.Message}");
                }
            }

            perfMeasurement.Stop();
            LogDebug($"Synchronization completed in {Math.Round(perfMeasurement.Elapsed.TotalMinutes, 2)} minutes. Synchronized: {processed}, failed: {failed}, total: {devices.Count}.");
        }

        private async Task MapAgentData(Agent agent, IntuneManagedDevice device, List<DataSourceAttributePair> mapDefinition)
        {
            // Set in both the update and the insert path, so the Agent carries the Id of the
            // device it was mapped from.
            agent.ExternalKey = device.Id;
            // Ensures a list exists for agents created without one before any values are added to
            // it.
            agent.AttributeValues ??= [];
            foreach (var pair in mapDefinition)
            {
                var sourceAttributeName = pair.SourceAttribute.Id;
                // Guid.Parse throws on a malformed Id. The exception is not caught here, so it
                // ends mapping for this device and Synchronize counts the device as failed.
                var destinationAttributeId = Guid.Parse(pair.DestinationAttribute.Id);

                AttributeDefinition attributeDefinition = _agentAttributes
                    .FirstOrDefault(x => x.Id == destinationAttributeId);
                if (attributeDefinition == null)
                {
                    LogError($"Attribute with ID: {destinationAttributeId} was not found");
                    continue;
                }

                if (!TryGetSourceValue(device, sourceAttributeName, out var sourceValue))
                {
                    LogError($"Source attribute '{sourceAttributeName}' does not exist in Intune managed device.");
                    continue;
                }

                // Every occurrence of "Agent" is removed from the attribute name, e.g.
                // "AgentSerialNumber" becomes "SerialNumber". If that names a writable Agent
                // property, the property is set directly.
                var agentPropertyName = attributeDefinition.Name.Replace("Agent", string.Empty);
                if (AgentProperties.TryGetValue(agentPropertyName, out var agentProperty))
                {
                    SetAgentProperty(agent, agentProperty, sourceValue);
                    continue;
                }

                // A destination attribute whose name does not match an Agent property - an
                // extended/custom attribute - is stored as an attribute value instead.
                var attributeValue = await GetOrUpdateAgentAttributeValue(agent, destinationAttributeId, ToStringValue(sourceValue));
                // Null means the stored values were updated in place, so nothing is added to the
                // collection.
                if (attributeValue != null)
                    agent.AttributeValues.Add(attributeValue);
            }
        }

        private static bool TryGetSourceValue(IntuneManagedDevice device, string sourceName, out object value)
        {
            if (VirtualSourceProperties.TryGetValue(sourceName, out var virtualResolver))
            {
                value = virtualResolver(device);
                return true;
            }

            if (SourceProperties.TryGetValue(sourceName, out var prop))
            {
                value = prop.GetValue(device);
                return true;
            }

            value = null;
            return false;
        }

        // Assigns a raw source value to an Agent property, converting to the destination's
        // type. A null value is only assigned to properties that can hold it.
        private void SetAgentProperty(Agent agent, PropertyInfo agentProperty, object sourceValue)
        {
            try
            {
                if (sourceValue == null)
                {
                    if (!agentProperty.PropertyType.IsValueType || Nullable.GetUnderlyingType(agentProperty.PropertyType) != null)
                        agentProperty.SetValue(agent, null);
                    return;
                }

                var destinationType = Nullable.GetUnderlyingType(agentProperty.PropertyType) ?? agentProperty.PropertyType;
                object converted;

                // Conversion order: a value of the same type passes through and string goes
                // through ToStringValue. DateTimeOffset becomes its UTC DateTime, and Guid and
                // enums are parsed from text. Anything else uses Convert.ChangeType, e.g. a long
                // 8192 into an int property.
                if (destinationType.IsInstanceOfType(sourceValue))
                    converted = sourceValue;
                else if (destinationType == typeof(string))
                    converted = ToStringValue(sourceValue);
                else if (sourceValue is DateTimeOffset dto && destinationType == typeof(DateTime))
                    converted = dto.UtcDateTime;
                else if (destinationType == typeof(Guid))
                    converted = Guid.Parse(sourceValue.ToString());
                else if (destinationType.IsEnum)
                    converted = Enum.Parse(destinationType, sourceValue.ToString(), ignoreCase: true);
                else
                    converted = Convert.ChangeType(sourceValue, destinationType, CultureInfo.InvariantCulture);

                agentProperty.SetValue(agent, converted);
            }
            catch (Exception ex)
            {
                // A failed conversion is logged and swallowed, so the property keeps its prior
                // value and mapping moves on to the next pair.
                LogError($"Cannot map value '{sourceValue}' to Agent.{agentProperty.Name}: {ex.Message}");
            }
        }

        // Returns a new attribute value when the agent has none for the attribute yet;
        // otherwise updates the stored values and returns null.
        private async Task<AgentAttributeValue> GetOrUpdateAgentAttributeValue(Agent agent, Guid attributeDefinitionId, string stringValue)
        {
            if (!agent.AttributeValues.Any(x => x.AttributeId == attributeDefinitionId))
            {
                return new AgentAttributeValue
                {
                    Id = Guid.NewGuid(),
                    StringValue = stringValue,
                    AttributeId = attributeDefinitionId,
                    DataType = AttributeDataType.String,
                };
            }

            // The agent already has a value for this attribute, so every stored value for this
            // agent and attribute is updated through the repository instead.
            var existingValues = await context.AgentAttributeValueRepository.GetAllForAgentAndAttribute(agent.Id, attributeDefinitionId);
            foreach (var existingValue in existingValues)
            {
                await context.AgentAttributeValueRepository.UpdateStringValueAsync(existingValue.Id, stringValue);
            }

            return null;
        }

        // Simple scalar types only.
        private static bool IsSimpleType(Type type)
        {
            // Nullable types are unwrapped first, so int? or DateTime? properties also qualify.
            var t = Nullable.GetUnderlyingType(type) ?? type;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)
                || t == typeof(Guid) || t == typeof(DateTime) || t == typeof(DateTimeOffset);
        }

        /// <summary>
        /// Produces culture-independent text. Dates use the UTC round-trip "o" format, and other
        /// formattable values use the invariant culture, so 1.5 is written "1.5" on any machine.
        /// </summary>
        private static string ToStringValue(object value) => value switch
        {
            null => null,
            DateTimeOffset dto => dto.UtcDateTime.ToString("o"),
            DateTime dt => dt.ToString("o"),
            IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
            _ => value.ToString(),
        };

        /// <summary>
        /// Prefixes every message with the class name so entries from this service can be told
        /// apart.
        /// </summary>
        private void LogDebug(string log)
        {
            logger.LogDebug($"[{nameof(MicrosoftIntuneDataSynchronizationService)}] {log}");
        }

        private void LogError(string error)
        {
            logger.LogError($"[{nameof(MicrosoftIntuneDataSynchronizationService)}] {error}");
        }
    }
}
