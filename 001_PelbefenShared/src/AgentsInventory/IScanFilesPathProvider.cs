namespace Pelbefen.Shared.AgentsInventory;

/// <summary>
/// Folders where agents' scan files are kept before they are pushed into the database.
/// </summary>
public interface IScanFilesPathProvider
{
    string MainPath { get; }
    string SoftwareScansPath { get; }
    string FileScansPath { get; }
    string HardwareScansPath { get; }
}
