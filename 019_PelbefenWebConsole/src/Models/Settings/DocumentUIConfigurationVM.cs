/*
 * Carries the names of a custom menu category and list.
 */
namespace Pelbefen.Web.Console.Models.Settings
{
    public class DocumentUIConfigurationVM
    {
        public string CustomMenuCategoryName { get; set; }


        public string CustomMenuListName { get; set; }
    }
}
