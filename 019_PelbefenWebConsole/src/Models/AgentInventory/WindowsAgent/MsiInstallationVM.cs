/*
 * Collects the options for an MSI install on one agent, together with the uploaded package file.
 */
using Microsoft.AspNetCore.Http;
using Pelbefen.Web.DTO.Common;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.WindowsAgent
{
    public class MsiInstallationVM
    {
        public Guid AgentId { get; set; }

        [Display(Name = "Silent mode")]
        public bool SilentMode { get; set; } = true;
        [Display(Name = "No restart")]
        public bool NoRestart { get; set; } = true;

        [Display(Name = "Verbose logging")]
        public bool VerboseLogging { get; set; }

        /// <summary>
        /// Defaults to zero when not supplied.
        /// </summary>
        [Display(Name = "Timeout")]
        public int Timeout { get; set; }

        [Display(Name = "File")]
        public IFormFile File { get; set; }

        [Display(Name = "Properties")]
        public List<KeyValueDto> Properties { get; set; } = new();
    }
}
