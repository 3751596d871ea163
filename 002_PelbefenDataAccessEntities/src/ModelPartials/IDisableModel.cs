namespace Pelbefen.DataAccess.Entities.ModelPartials;

/// <summary>
/// A row that can be switched off without being removed.
/// </summary>
public interface IDisableModel
{
    bool Disabled { get; set; }
}
