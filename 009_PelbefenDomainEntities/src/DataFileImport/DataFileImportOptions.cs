namespace Pelbefen.Domain.Entities.DataFileImport;

/// <summary>
/// Switches that change how imported records are created or updated.
/// </summary>
public class DataFileImportOptions
{
    // Automatic creation or updating of workstations
    public bool ITMAutomaticCreationOrUpdatingWorkstations { get; set; }

    // Enable auto-generating of inventory numbers
    public bool AutoGeneratingInventoryNumbers { get; set; }
}
