/*
 * Carries uploaded agent installers, one for Windows and two Linux packages, with their current
 * versions, stored file resource ids and installer parameters. Validation reads a version from the
 * Windows upload's file name and rejects the model when none can be read.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Http;

namespace Pelbefen.Web.Console.Models.Settings;

public class AgentDesktopVersionVM : IValidatableObject
{
    public List<string> AvalaibleWindowsVersions { get; } = new List<string> { "1.71" };
    public List<string> AvalaibleLinuxVersions { get; } = new List<string> { "1.48" };

    public AgentDesktopVersionVM()
    {
        
    }

    public string CurrentVersion { get; set; }
    public string CurrentLinuxDebVersion { get; set; }
    public string CurrentLinuxTarVersion { get; set; }
    public string FileResourceId { get; set; }
    public string LinuxDebFileResourceId { get; set; }
    public string LinuxTarFileResourceId { get; set; }
    public IFormFile AgentFile { get; set; }
    public IFormFile AgentLinuxDebFile { get; set; }
    public IFormFile AgentLinuxTarFile{ get; set; }
    public InstallerParametersVM InstallerParameters { get; set; }

    /// <summary>
    /// Returns null for a null name and an empty string when the name has no trailing version.
    /// </summary>
    public string GetVersionFromAgentFile(string fileName)
    {
        if (fileName == null)
        {
            return null;
        }

        var fileNameWhithoutExtension = Path.GetFileNameWithoutExtension(fileName);

        // Every ".tar" is removed, so a double extension works: "agent_1.48.tar.gz" loses ".gz"
        // above, then becomes "agent_1.48".
        var underscores = fileNameWhithoutExtension.Replace(".tar", "");
        var underscoreSplit = underscores.Split('_');
        // Keeps the trailing run of digits and dots of the last underscore-separated part, so
        // "setup_1.71" gives "1.71" and "setupv1.71" also gives "1.71", while "setup_latest" gives
        // an empty string.
        var versionFromNameArray = underscoreSplit.Last().Reverse().TakeWhile(c => c == '.' || char.IsDigit(c)).Reverse().ToArray();

        return new string(versionFromNameArray).Trim('.');
    }
    
    public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
    {
        // Only the Windows file is checked here; the Linux uploads get no version check.
        if (AgentFile != null)
        {
            var fileNameVersion = GetVersionFromAgentFile(AgentFile.FileName);
            if (string.IsNullOrWhiteSpace(fileNameVersion))
            {
                yield return new ValidationResult("Cannot read version from file name", new[] { nameof(AgentFile) });
            }
        }
    }
}
