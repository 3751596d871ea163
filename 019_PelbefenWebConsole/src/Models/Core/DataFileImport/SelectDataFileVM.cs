/*
 * Modal model for picking a file to import; validation fails with a fixed message while no file id
 * is set.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.DataFileImport
{
    public class SelectDataFileVM : ModalContentVM
    {
        [Required(ErrorMessage = "No file selected!")]
        public Guid? FileId { get; set; }

        public SelectDataFileVM() : base("DataFileImport/SelectDataFile")
        {
        }
    }
}
