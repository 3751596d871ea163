/*
 * Groups one identifying-property setting for each object kind. Every property starts as a new
 * instance, so a freshly built model never holds null here unless null is assigned later.
 */
namespace Pelbefen.Web.Console.Models.Settings
{
    /// <summary>
    /// The directory attribute that identifies each kind of synchronized object across runs.
    /// </summary>
    public class DirectoryServiceObjectsIdentificationVM
    {
        public DirectoryServiceIdentifyingPropertyVM IdentificationOUs { get; set; } = new();
        public DirectoryServiceIdentifyingPropertyVM IdentificationUsers { get; set; } = new();
        public DirectoryServiceIdentifyingPropertyVM IdentificationComputers { get; set; } = new();
        public DirectoryServiceIdentifyingPropertyVM IdentificationGroups { get; set; } = new();
        public DirectoryServiceIdentifyingPropertyVM IdentificationDomains { get; set; } = new();
        public DirectoryServiceIdentifyingPropertyVM IdentificationConfigurationItems { get; set; } = new();
    }
}
