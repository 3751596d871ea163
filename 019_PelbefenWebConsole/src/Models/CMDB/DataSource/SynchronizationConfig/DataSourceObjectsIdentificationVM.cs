/*
 * Holds the attribute pairs used to identify objects, plus a nullable flag for choosing no
 * identification; nothing here checks the two against each other.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig
{
    public class DataSourceObjectsIdentificationVM
    {
        [Display(Name = "Identification")]
        public List<DataSourceAttributePairVM> IdentificationAttributes { get; set; }

        [Display(Name = "No identification")]
        public bool? NoIdentification { get; set; }
    }
}
