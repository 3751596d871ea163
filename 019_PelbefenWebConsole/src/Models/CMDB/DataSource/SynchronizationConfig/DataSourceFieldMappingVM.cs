/*
 * Wraps the attribute pairs that together make up a data source's field mapping.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig
{
    public class DataSourceFieldMappingVM
    {
        [Display(Name = "Field mapping")]
        public List<DataSourceAttributePairVM> Mappings { get; set; }
    }
}
