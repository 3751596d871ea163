using Pelbefen.Shared.DirectoryService;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    /// <summary>
    /// A directory attribute and the type its value is read as.
    /// </summary>
    public class DirectoryServiceIdentifyingPropertyVM
    {
        [Display(Name = "Property name")]
        public string Name { get; set; }

        [Display(Name = "Data type")]
        public DirectoryServiceDataType DataType { get; set; }
    }
}
