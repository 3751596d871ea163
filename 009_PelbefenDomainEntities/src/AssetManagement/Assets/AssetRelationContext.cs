/*
 * A named kind of asset relation with a nullable byte RelationType, a user-defined flag and an
 * optional SystemCode. Its constructor is empty and sets no Id.
 */
using System;
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.AssetManagement.Assets
{
    public class AssetRelationContext : BaseModel
    {
        public AssetRelationContext()
        {
        }
        public byte? RelationType { get; set; }
        public string Name { get; set; }
        public bool UserDefined { get; set; }
        public Guid? SystemCode { get; set; }
    }
}
