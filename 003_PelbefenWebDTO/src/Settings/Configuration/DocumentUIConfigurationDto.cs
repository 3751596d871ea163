/*
 * Holds the two custom-menu names for documents. FromValues loads them from a string dictionary,
 * and GetValues writes them back under the same keys, so the two methods round-trip.
 */
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Settings.Configuration;

public class DocumentUIConfigurationDto : ConfigurationModelDto
{
    /// <summary>
    /// Missing keys give null, because no fallback is passed.
    /// </summary>
    public static DocumentUIConfigurationDto FromValues(Dictionary<string, string> values) => new()
    {
        CustomMenuCategoryName = values.GetValueOrDefault(ConfigurationKey.DocumentCustomMenuCategoryName),
        CustomMenuListName = values.GetValueOrDefault(ConfigurationKey.DocumentCustomMenuListName),
    };

    public string CustomMenuCategoryName
    {
        get; set;
    }

    public string CustomMenuListName
    {
        get; set;
    }

    /// <summary>
    /// Property values are read when the sequence is enumerated, not when GetValues is called.
    /// </summary>
    public override IEnumerable<ConfigurationDto> GetValues()
    {
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.DocumentCustomMenuCategoryName,
            Value = CustomMenuCategoryName
        };
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.DocumentCustomMenuListName,
            Value = CustomMenuListName
        };
    }
}
