/*
 * Type record holding only a Name beyond BaseModel's members.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Organizations
{
    public class LocationStructureType : BaseModel
    {
        public string? Name { get; set; }
    }
}
