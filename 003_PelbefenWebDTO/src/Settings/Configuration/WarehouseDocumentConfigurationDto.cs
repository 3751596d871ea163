/*
 * Converts warehouse document settings between a key/value dictionary and typed properties: six
 * integer counters and five mask strings. FromValues reads every key from the dictionary.
 * GetValues writes the same eleven keys back as ConfigurationDto entries, counters as int.ToString
 * text and masks as stored, so parsing that output with FromValues gives the same values. Each
 * mask has a fixed default pattern with percent-delimited placeholders, used when its key is
 * absent, while the counters have no default.
 */
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Settings.Configuration
{
    public class WarehouseDocumentConfigurationDto : ConfigurationModelDto
    {
        public int LastWarehouseDocumentAutoNumber { get; set; }
        public int LastWarehouseDocumentGRNAutoNumber { get; set; }
        public int LastWarehouseDocumentIGRNAutoNumber { get; set; }
        public int LastWarehouseDocumentIGINAutoNumber { get; set; }
        public int LastWarehouseDocumentITAutoNumber { get; set; }
        public int LastWarehouseDocumentSTAutoNumber { get; set; }
        /// <summary>
        /// Mask properties have no initializer, so a DTO built with new rather than FromValues
        /// starts with null masks.
        /// </summary>
        public string WarehouseDocumentGRNMask { get; set; }
        public string WarehouseDocumentIGRNMask { get; set; }
        public string WarehouseDocumentIGINMask { get; set; }
        public string WarehouseDocumentITMask { get; set; }
        public string WarehouseDocumentSTMask { get; set; }

        /// <summary>
        /// The counters have no fallback, so each counter key must be present and hold an integer.
        /// A missing key passes null to int.Parse, which throws ArgumentNullException, and a
        /// non-numeric value throws FormatException.
        /// </summary>
        public static WarehouseDocumentConfigurationDto FromValues(Dictionary<string, string> values)
        {
            // Only a missing key or a stored null selects a mask default; an empty string stored
            // under a mask key is kept as empty. Example: with no GRN mask key,
            // WarehouseDocumentGRNMask becomes "PZ/%AutoGRN%/%WarehouseCode%".
            return new WarehouseDocumentConfigurationDto
            {
                LastWarehouseDocumentAutoNumber = int.Parse(values.GetValueOrDefault(ConfigurationKey.LastWarehouseDocumentAutoNumber)),
                LastWarehouseDocumentGRNAutoNumber = int.Parse(values.GetValueOrDefault(ConfigurationKey.LastWarehouseDocumentGRNAutoNumber)),
                LastWarehouseDocumentIGRNAutoNumber = int.Parse(values.GetValueOrDefault(ConfigurationKey.LastWarehouseDocumentIGRNAutoNumber)),
                LastWarehouseDocumentIGINAutoNumber = int.Parse(values.GetValueOrDefault(ConfigurationKey.LastWarehouseDocumentIGINAutoNumber)),
                LastWarehouseDocumentITAutoNumber = int.Parse(values.GetValueOrDefault(ConfigurationKey.LastWarehouseDocumentITAutoNumber)),
                LastWarehouseDocumentSTAutoNumber = int.Parse(values.GetValueOrDefault(ConfigurationKey.LastWarehouseDocumentSTAutoNumber)),
                WarehouseDocumentGRNMask = (values.GetValueOrDefault(ConfigurationKey.WarehouseDocumentGRNMask) ?? "PZ/%AutoGRN%/%WarehouseCode%"),
                WarehouseDocumentIGRNMask = (values.GetValueOrDefault(ConfigurationKey.WarehouseDocumentIGRNMask) ?? "PW/%AutoIGRN%/%WarehouseCode%"),
                WarehouseDocumentIGINMask = (values.GetValueOrDefault(ConfigurationKey.WarehouseDocumentIGINMask) ?? "RW/%AutoIGIN%/%WarehouseCode%"),
                WarehouseDocumentITMask = (values.GetValueOrDefault(ConfigurationKey.WarehouseDocumentITMask) ?? "Mm/%AutoIT%/%WarehouseCode%"),
                WarehouseDocumentSTMask = (values.GetValueOrDefault(ConfigurationKey.WarehouseDocumentSTMask) ?? "REM/%AutoST%/%WarehouseCode%"),
            };
        }

        /// <summary>
        /// Lazy iterator: properties are read during enumeration, counters first and then masks. A
        /// mask that is null at that time is emitted as a null Value.
        /// </summary>
        public override IEnumerable<ConfigurationDto> GetValues()
        {
            yield return new ConfigurationDto() { Key = ConfigurationKey.LastWarehouseDocumentAutoNumber, Value = LastWarehouseDocumentAutoNumber.ToString() };
            yield return new ConfigurationDto() { Key = ConfigurationKey.LastWarehouseDocumentGRNAutoNumber, Value = LastWarehouseDocumentGRNAutoNumber.ToString() };
            yield return new ConfigurationDto() { Key = ConfigurationKey.LastWarehouseDocumentIGRNAutoNumber, Value = LastWarehouseDocumentIGRNAutoNumber.ToString() };
            yield return new ConfigurationDto() { Key = ConfigurationKey.LastWarehouseDocumentIGINAutoNumber, Value = LastWarehouseDocumentIGINAutoNumber.ToString() };
            yield return new ConfigurationDto() { Key = ConfigurationKey.LastWarehouseDocumentITAutoNumber, Value = LastWarehouseDocumentITAutoNumber.ToString() };
            yield return new ConfigurationDto() { Key = ConfigurationKey.LastWarehouseDocumentSTAutoNumber, Value = LastWarehouseDocumentSTAutoNumber.ToString() };
            yield return new ConfigurationDto() { Key = ConfigurationKey.WarehouseDocumentGRNMask, Value = WarehouseDocumentGRNMask };
            yield return new ConfigurationDto() { Key = ConfigurationKey.WarehouseDocumentIGRNMask, Value = WarehouseDocumentIGRNMask };
            yield return new ConfigurationDto() { Key = ConfigurationKey.WarehouseDocumentIGINMask, Value = WarehouseDocumentIGINMask };
            yield return new ConfigurationDto() { Key = ConfigurationKey.WarehouseDocumentITMask, Value = WarehouseDocumentITMask };
            yield return new ConfigurationDto() { Key = ConfigurationKey.WarehouseDocumentSTMask, Value = WarehouseDocumentSTMask };
        }
    }
}
