/*
 * Converts the two CRU settings between a string dictionary and typed properties: FromValues reads
 * them, and GetValues emits them again as key/value pairs under the same keys.
 */
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Settings.Configuration;

public class CRUConfigurationDto : ConfigurationModelDto
{
    public string ApiKey
    {
        get; set;
    }

    public string Enviroment
    {
        get; set;
    }

    /// <summary>
    /// A key absent from values leaves its property null, because no fallback is passed.
    /// </summary>
    public static CRUConfigurationDto FromValues(Dictionary<string, string> values) => new()
    {
        ApiKey = values.GetValueOrDefault(ConfigurationKey.CRUApiKey),
        Enviroment = values.GetValueOrDefault(ConfigurationKey.CRUEnvironment),
    };

    public override IEnumerable<ConfigurationDto> GetValues()
    {
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.CRUApiKey,
            Value = ApiKey
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.CRUEnvironment,
            Value = Enviroment
        };
    }
}
