/*
 * Holds a titled, activatable widget of per-status statistics, turning each status DTO into an
 * IssueStatusStatisticWidgetVM.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System.Collections.Generic;
using System.Linq;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class IssueStatusStatisticViewWidgetVM : ITitled, IWidgetIsActive
    {
        public string Title { get; set; }

        public List<IssueStatusStatisticWidgetVM> IssueStatuses { get; set; }
        public bool IsActive { get; set; }

        public IssueStatusStatisticViewWidgetVM()
        {

        }

        public IssueStatusStatisticViewWidgetVM(IssueStatusStatisticViewWidgetDto dto) : this()
        {
            // A null DTO list leaves IssueStatuses null rather than empty. Title and IsActive are
            // not taken from the DTO.
            IssueStatuses = dto.IssueStatuses?.Select(x => new IssueStatusStatisticWidgetVM(x)).ToList();
        }
    }
}
