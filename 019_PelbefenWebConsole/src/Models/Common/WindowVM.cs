/*
 * Describes a popup window by its name, title, size and behaviour flags.
 */
namespace Pelbefen.Web.Console.Models.Common
{
    public class WindowVM
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public bool Modal { get; set; }
        public double Width { get; set; }
        public bool Draggable { get; set; }
        public bool Resizable { get; set; }
        public bool Visible { get; set; }

        /// <summary>
        /// Defaults: modal, 600 wide, draggable and resizable; Visible and Title are left at false
        /// and null.
        /// </summary>
        public WindowVM(string name)
        {
            Name = name;
            Modal = true;
            Width = 600;
            Draggable = true;
            Resizable = true;
        }
    }
}
