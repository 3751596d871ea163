/*
 * List query for form attributes with optional filters on form, parent attribute, module and form
 * definition type. IgnoreParentAttributeId and DefaultForm are plain flags that default to false.
 */
using Pelbefen.Web.DTO.Common.Queries;
using System;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.Web.DTO.Core.FormAttribute.Queries
{
    public class GetFormAttributeListQuery : BaseListQuery
    {
        public Guid? FormId { get; set; }
        public Guid? ParentAttributeId { get; set; }
        public bool IgnoreParentAttributeId { get; set; }
        public MHModule? Module { get; set; }
        public FormDefinitionType? FormDefinitionType { get; set; }
        public bool DefaultForm { get; set; }
    }
}
