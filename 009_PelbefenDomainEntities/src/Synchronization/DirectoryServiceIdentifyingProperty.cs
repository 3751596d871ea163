/*
 * Names the directory property that identifies objects and gives its DirectoryServiceDataType,
 * implementing the shared interface.
 */
using Pelbefen.Shared.DirectoryService;
using Pelbefen.Shared.Domain.Discovery;

namespace Pelbefen.Domain.Entities.Synchronization
{
    public class DirectoryServiceIdentifyingProperty : IDirectoryServiceIdentifyingProperty
    {
        public string Name { get; set; }
        public DirectoryServiceDataType DataType { get; set; }
    }
}
