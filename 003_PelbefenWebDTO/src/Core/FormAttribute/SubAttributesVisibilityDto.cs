/*
 * Form attributes that are visible when one parent attribute holds a given value, held as a Guid.
 * The list starts empty.
 */
using System;
using Pelbefen.Web.DTO.Common;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.Core.FormAttribute
{
    public class SubAttributesVisibilityDto : BaseDto
    {
        public Guid ParentAttributeId { get; set; }
        public Guid ParentAttributeValue { get; set; }
        public List<FormAttributeDto> VisibleFormAttributes { get; set; } = new List<FormAttributeDto>();
    }
}
