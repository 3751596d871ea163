namespace Pelbefen.DataAccess.Entities.Models.UserSettings;

/// Marks a text column whose content is the JSON form of TSettings.
[AttributeUsage(AttributeTargets.Property)]
public sealed class NestedTextFieldSetAttribute<TSettings> : Attribute where TSettings : class
{
	public Type SettingsType => typeof(TSettings);
}
