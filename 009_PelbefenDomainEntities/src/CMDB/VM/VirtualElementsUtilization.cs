using Newtonsoft.Json;
using Pelbefen.Domain.Entities.CMDB.VM;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Domain.Entities.CMDB.VM
{
    /// <summary>
    /// Tag category of virtual CIs, identified by idUrn.
    /// </summary>
    public class VInfrastructureElementTagCategory : BaseModel
    {
        /// <summary>
        /// The key is the idUrn string, not the Guid Id that the constructor still fills from
        /// BaseModel.
        /// </summary>
        [Key] public string VIdUrn { get; set; } = null!;
        [Required] public string Name { get; set; } = null!;
        public string? Description { get; set; }
        public string? Cardinality { get; set; }

        /// <summary>
        /// Each new instance gets a fresh Guid, so callers that need a stable Id must overwrite it.
        /// </summary>
        public VInfrastructureElementTagCategory()
        {
            this.Id = Guid.NewGuid();
        }
    }

    /// <summary>
    /// Many:N relation between virtual CI objects and key-value tags.
    /// One tag can apply to multiple CIs; one CI can have multiple tags.
    /// </summary>
    public class VInfrastructureElementTagRelation : BaseModel
    {
        /// <summary> FK to the virtual CI. </summary>
        public Guid VInfrastructureElementId { get; set; }
        public VInfrastructureElement VInfrastructureElement { get; set; } = null!;
        public Guid VTagId { get; set; }
        public VInfrastructureElementTag VTag { get; set; } = null!;
        public VInfrastructureElementTagRelation()
        {
            this.Id = Guid.NewGuid();
        }
        
        /// <summary>
        /// Sets only the foreign keys; the navigation properties stay unset until loaded or
        /// attached.
        /// </summary>
        public VInfrastructureElementTagRelation(Guid elementId, Guid tagId)
        {
            this.Id = Guid.NewGuid();
            this.VTagId = tagId;
            this.VInfrastructureElementId = elementId;
        }
    }
}
