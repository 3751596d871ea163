/*
 * Form model for a modal that copies a source view definition's grid and/or view settings into
 * several destination definitions.
 */
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    public class ImportMultipleUIViewDefinitioneFormVM : ModalContentVM
    {
        public ImportMultipleUIViewDefinitioneFormVM() : base("UIViewDefinitions/ImportMultipleUIViewDefinitioneView") { }

        /// <summary>
        /// Chains to the parameterless constructor so the view path is set before ViewCode.
        /// </summary>
        public ImportMultipleUIViewDefinitioneFormVM(string viewCode) : this() { ViewCode = viewCode; }


        public string ViewCode { get; set; }


        [Display(Name = "Import grid settings")]
        public bool ImportGridSettings { get; set; }


        [Display(Name = "Import view settings")]
        public bool ImportViewSettings { get; set; }


        [Display(Name = "Source view definition")]
        [Required]
        public Guid SourceUIViewDefinitionId { get; set; }


        [Display(Name = "Destination view definitions")]
        [Required]
        public List<Guid> DestinationUIViewDefinitionIds { get; set; } = new();
    }
}
