namespace Pelbefen.Web.Console.Models.Settings;

/// <summary>
/// Represents the view model used for modal content displaying
/// and manipulating configuration group information.
/// The view is used in create CustomerConfigurationGroup and edit CustomerConfigurationGroup modals.
/// Editing can be out of ConfigurationGroupsController
/// or for specific settings in corresponding controllers AioSettings or AioHostServerSettings.
/// </summary>
public class ConfigurationGroupFormVM : ModalContentVM
{
    /// <summary>
    /// Fixes the partial view that the modal renders.
    /// </summary>
    public ConfigurationGroupFormVM()
        : base("ConfigurationGroups/ConfigurationGroupView")
    {
    }

    public ConfigurationGroupVM ConfigurationGroup { get; set; } = new ConfigurationGroupVM();
}
