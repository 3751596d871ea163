/*
 * Holds the data for the modal that adds CI relation permits: the permit being edited, a tree of
 * CI types for a Kendo drop-down tree, and the relation types to choose from.
 */
using Kendo.Mvc.UI;
using Pelbefen.Web.Console.Models.CMDB.CIRelationType;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.CMDB.CIRelationPermit
{
    public class CIRelationPermitFormVM : ModalContentVM
    {
        public CIRelationPermitVM CIRelationPermit { get; set; }
        public List<DropDownTreeItemModel> CITypes { get; set; }
        public List<CIRelationTypeVM> CIRelationTypes { get; set; }

        public CIRelationPermitFormVM() : base("CIRelationPermit/CIRelationPermitView")
        {
            // Only CITypes starts as an empty list. CIRelationPermit and CIRelationTypes stay null
            // until the caller sets them.
            CITypes = new List<DropDownTreeItemModel>();
        }
    }
}
