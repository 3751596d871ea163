/*
 * Plain property bag for a documents grid, holding its key, document type, selected view and
 * filter, unlock flag and permissions, with no behaviour.
 */
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.Core.Document
{
    public class DocumentsGridVM
    {
        public string Key { get; set; }
        public int availableCount { get; set; }
        public Guid? DocumentTypeId { get; set; }
        public string DocumentTypeName { get; set; }
        public DocumentView? DocumentView { get; set; }
        public Guid? SelectedViewDefinitionId { get; set; }
        public Guid? FilterSelectedForId { get; set; }
        public bool UnlockGrid { get; set; }

        /// <summary>
        /// Starts empty, so readers need no null check unless a caller assigns null.
        /// </summary>
        public List<IPermissionViewModel> Permissions { get; set; } = new List<IPermissionViewModel>();
    }
}
