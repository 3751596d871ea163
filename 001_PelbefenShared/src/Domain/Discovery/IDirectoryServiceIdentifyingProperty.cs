using Pelbefen.Shared.DirectoryService;

namespace Pelbefen.Shared.Domain.Discovery;

/// <summary>
/// Directory attribute that identifies an object, and how its value is read.
/// </summary>
public interface IDirectoryServiceIdentifyingProperty
{
    string Name { get; }
    DirectoryServiceDataType DataType { get; }
}
