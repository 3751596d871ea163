/*
 * A named document status with an optional color and an optional system status code.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Core.Documents
{
    public class DocumentStatus : BaseModel
    {
        public string Name { get; set; }
        public string? Color { get; set; }
        public Guid? SystemStatusCode { get; set; }
    }
}
