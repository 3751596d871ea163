/*
 * Binds the general agent desktop settings: a configuration priority and a flag for legacy Windows
 * password login, which is true on a new model.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.Settings;

public class AgentDesktopGeneralConfigurationVM
{
    [Display(Name = "Configuration priority")]
    public AgentDesktopConfigurationPriority ConfigurationPriority { get; set; }

    [Display(Name = "Allow legacy Windows agent password authentication")]
    public bool AllowLegacyPasswordAuthentication { get; set; } = true;
}
