/*
 * Modal models for choosing an import type. The selection model lists the offered types for a
 * module and requires one chosen business object code. Each type pairs a name with its business
 * object.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.DataFileImport
{
    public class SelectImportTypeVM : ModalContentVM
    {
        public SelectImportTypeVM() : base("DataFileImport/SelectImportTypeView")
        {
        }

        public int Module { get; set; }
        public List<ImportTypeVM> ImportTypes { get; set; }
        [Required(ErrorMessage = "You should select an import type")]
        public int? SelectedBusinessObject { get; set; }
    }

    public class ImportTypeVM : ModalContentVM
    {
        public string Name { get; set; }
        public Shared.Common.BusinessObjectType BusinessObject { get; set; }
    }
}
