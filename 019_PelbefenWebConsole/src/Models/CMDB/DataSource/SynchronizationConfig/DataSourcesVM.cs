/*
 * Carries the ids of the selected data sources as a list of Guids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.DataSource.SynchronizationConfig
{
    public class DataSourcesVM
    {
        [Display(Name = "Sources")]
        public List<Guid> SourceListIds { get; set; }
    }
}
