/*
 * Options for a data file import. Automatic inventory number generation is on by default, and the
 * other option starts off.
 */
namespace Pelbefen.Web.Console.Models.Core.DataFileImport
{
    public class DataFileImportOptionsVM
    {
        public bool ITMAutomaticCreationOrUpdatingWorkstations { get; set; }
        public bool AutoGeneratingInventoryNumbers { get; set; }

        public DataFileImportOptionsVM()
        {
            AutoGeneratingInventoryNumbers = true;
        }
    }
}
