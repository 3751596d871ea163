/*
 * Record of one data file import, holding the source file, the field mapping, the options used and
 * the result, each as a string. Status, Progress, Module and BusinessObject are plain ints rather
 * than enums, so their meaning is not given here. StartDate and EndDate are nullable.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using LinqToDB.Mapping;
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class DataFileImportEF : HorizonEntityBase
    {
        public string? Identification { get; set; }
        public string? FieldsMapping { get; set; }
        public string? ImportOptions { get; set; }
        public string? ImportResult { get; set; }
        public int Status { get; set; }
        public int Progress { get; set; }
        public int Module { get; set; }
        public int BusinessObject { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public DateTime? CreatedDate { get; set; }

        public Guid? ImportFileId { get; set; }
        public virtual FileResourceEF ImportFile { get; set; }
    }
}
