/*
 * Wraps the list of relationship pairs that are edited together as one relationship mapping.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig
{
    public class DataSourceAttributeRelationCIMappingVM
    {
        [Display(Name = "Relationship mapping")]
        public List<DataSourceAttributeRelationCIPairVM> Mappings { get; set; }
    }
}
