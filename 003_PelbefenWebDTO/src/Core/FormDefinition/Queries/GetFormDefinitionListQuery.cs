/*
 * List query for form definitions with module, business object, workflow flag and type filters.
 * Each filter is nullable, so it can be left unset.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Core.FormDefinition.Queries
{
    public class GetFormDefinitionListQuery : BaseListQuery
    {
        public Int32? Module { get; set; }
        public Int32? BusinessObject { get; set; }
        public Boolean? IsWorkflowForm { get; set; }
        
        public int? FormDefinitionType { get; set; }
    }
}
