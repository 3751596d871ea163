/*
 * Visible form attributes at top level, and for each parent attribute value. Both lists start
 * empty rather than null.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Core.FormAttribute
{
    public class FormAttributesVisibilityDto : BaseDto
    {
        public List<FormAttributeDto> VisibleFormAttributes { get; set; } = new List<FormAttributeDto>();
        public List<SubAttributesVisibilityDto> VisibleSubAttributes { get; set; } = new List<SubAttributesVisibilityDto>();
    }
}
