/*
 * Carries a single flag, SaveFileResourceOnDisk, stored as the text of a bool.
 */
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Settings.Configuration;

public class FileRepositoryConfigurationDto : ConfigurationModelDto
{
    /// <summary>
    /// The stored text must equal "True" exactly, so "true", "1" or a missing key all read as
    /// false.
    /// </summary>
    public static FileRepositoryConfigurationDto FromValues(Dictionary<string, string> values) => new()
    {
        SaveFileResourceOnDisk = values.GetValueOrDefault(ConfigurationKey.SaveFileResourceOnDisk) == true.ToString(),
    };

    public bool SaveFileResourceOnDisk
    {
        get; set;
    }

    public override IEnumerable<ConfigurationDto> GetValues()
    {
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.SaveFileResourceOnDisk,
            Value = SaveFileResourceOnDisk.ToString()
        };
    }
}
