/*
 * Modal model that shows a file's text in a read-only editor, sized to 80 percent of the viewport
 * height.
 */
using Pelbefen.Web.Console.Views.Shared.Components.HorizonEditor;

namespace Pelbefen.Web.Console.Models.Core.FileResources
{
    public class FilePreviewVM : ModalContentVM
    {
        public HorizonEditor Editor { get; set; }

        public FilePreviewVM() : base("FileResources/FilePreviewView")
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor so the modal view path is set before the editor
        /// is built.
        /// </summary>
        public FilePreviewVM(string content, string lang) : this()
        {
            Editor = new HorizonEditor("Editor_Value", "", lang, null) { ReadOnly = true, Value = content, Height = "80vh" };
        }
    }
}
