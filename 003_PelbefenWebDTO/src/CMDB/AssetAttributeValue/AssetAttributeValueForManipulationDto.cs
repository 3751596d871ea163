using Pelbefen.Web.DTO.CMDB.AssetAttributeValue;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.CMDB.AssetAttributeValue
{
    /// <summary>
    /// Attribute value input tied to one asset, adding its own Id and DralaDexId.
    /// </summary>
    public class AssetAttributeValueForManipulationDto : AttributeValueForManipulationDto
    {
        public Guid Id { get; set; }

        public Guid DralaDexId { get; set; }

        [Required(ErrorMessage = "You should fill out a {0}.")]
        public Guid AssetId { get; set; }
    }
}
