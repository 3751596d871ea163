using Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    /// <summary>
    /// Modal for importing the view definitions selected in a grid.
    /// </summary>
    public class ImportUIViewDefinitionVM : ModalContentVM
    {
        public ImportUIViewDefinitionVM() : base("UIViewDefinitions/ImportUIViewDefinitionView") { }

        /// <summary>
        /// Selected items from the grid
        /// </summary>
        public List<Guid> SelectedItems { get; set; } = new();


        /// <summary>
        /// Flag to indicate whether to import grid settings.
        /// </summary>
        [Display(Name = "Import grid settings")]
        public bool ImportGridSettings { get; set; }


        /// <summary>
        /// Flag to indicate whether to import view settings.
        /// </summary>
        [Display(Name = "Import view settings")]
        public bool ImportViewSettings { get; set; }


        /// <summary>
        /// The grid report used to retrieve data for import operations.
        /// </summary>
        public IGridReport Grid { get; set; }
    }
}
