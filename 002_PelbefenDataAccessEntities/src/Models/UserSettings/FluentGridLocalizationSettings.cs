namespace Pelbefen.DataAccess.Entities.Models.UserSettings;

/// Localization settings of a grid, stored as JSON in UIConfigurationEF.LocalizationSettings.
public class FluentGridLocalizationSettings
{
}
