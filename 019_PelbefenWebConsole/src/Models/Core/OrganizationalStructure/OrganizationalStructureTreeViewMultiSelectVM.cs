/*
 * Multi-select tree view model for organizational structures that adds no members and only
 * forwards its constructors to MultiSelectTreeVM.
 */
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Common;

namespace Pelbefen.Web.Console.Models.Core.OrganizationalStructure
{
    /// <summary>
    /// OrganizationalStructureTreeViewMultiSelect view model.
    /// </summary>
    /// <seealso cref="Models.Common.MultiSelectTreeVM" />
    public class OrganizationalStructureTreeViewMultiSelectVM : MultiSelectTreeVM
    {
        public OrganizationalStructureTreeViewMultiSelectVM() { }
        /// <summary>
        /// Passes the key unchanged to the base constructor.
        /// </summary>
        public OrganizationalStructureTreeViewMultiSelectVM(string key) : base(key) { }
    }
}
