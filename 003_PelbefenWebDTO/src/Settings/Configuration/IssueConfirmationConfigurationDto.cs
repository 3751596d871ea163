/*
 * Holds whether issue confirmation is on and its day count, converted between string entries and
 * typed properties.
 */
using Pelbefen.Shared;

namespace Pelbefen.Web.DTO.Settings.Configuration;

public class IssueConfirmationConfigurationDto : ConfigurationModelDto
{
    /// <summary>
    /// A missing Days key gives 5, and text that is not an integer makes int.Parse throw. IsOn is
    /// true only for the exact text "True".
    /// </summary>
    public static IssueConfirmationConfigurationDto FromValues(Dictionary<string, string> values) => new()
    {
        Days = int.Parse(values.GetValueOrDefault(ConfigurationKey.IssueConfirmationDays, "5")),
        IsOn = values.GetValueOrDefault(ConfigurationKey.IssueConfirmationIsOn) == true.ToString()
    };

    public int Days
    {
        get; set;
    }

    public bool IsOn
    {
        get; set;
    }

    public override IEnumerable<ConfigurationDto> GetValues()
    {
        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.IssueConfirmationIsOn,
            Value = IsOn.ToString()
        };

        yield return new ConfigurationDto
        {
            Key = ConfigurationKey.IssueConfirmationDays,
            Value = Days.ToString()
        };
    }
}
