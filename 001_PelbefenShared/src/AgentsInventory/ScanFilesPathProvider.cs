/*
 * Computes the scan-file folder paths once, in the constructor: a main path from
 * ProjectDataDirectory("Web.API") and its SoftwareScans, FileScans and HardwareScans subfolders.
 * The code only combines path strings and creates no folders.
 */
using Pelbefen.Shared.AgentsInventory;
using System.IO;

namespace Pelbefen.Shared.AgentsInventory;

public class ScanFilesPathProvider : IScanFilesPathProvider {
    public ScanFilesPathProvider() {
        MainPath = Pelbefen.Shared.Path.ProjectDataDirectory("Web.API");
        SoftwareScansPath = System.IO.Path.Combine(this.MainPath, "SoftwareScans");
        FileScansPath = System.IO.Path.Combine(this.MainPath, "FileScans");
        HardwareScansPath = System.IO.Path.Combine(this.MainPath, "HardwareScans");
    }
    public string MainPath { get; }
    public string SoftwareScansPath { get; }
    public string FileScansPath { get; }
    public string HardwareScansPath { get; }
}
