/*
 * Modal model comparing access permissions for an issue. Configuration items are built one by one
 * from the DTO. They are regrouped by approval status every time ConfigurationItemsGrouped is
 * read.
 */
using System.Collections.Generic;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.Issue;

namespace Pelbefen.Web.Console.Models.HelpDesk.Issue
{
    public class AccessPermissionsCompareVM : ModalContentVM
    {
        public List<AccessPermisssionCompareCIVM> ConfigurationItems { get; set; }
        /// <summary>
        /// Computed on each access. ConfigurationItems must already be set, which the parameterless
        /// constructors do not do.
        /// </summary>
        public IEnumerable<IGrouping<ApprovalStatus?, AccessPermisssionCompareCIVM>> ConfigurationItemsGrouped => ConfigurationItems.GroupBy(x => x.ApprovalStatus);
        public string Title { get; set; }
        public bool IsActive { get; set; }
        public Guid IssueId { get; set; }

        public AccessPermissionsCompareVM() : base("Issues/AccessPermissionsCompareView")
        {
        }

        public AccessPermissionsCompareVM(List<LanguageCode> avalaibleLanguages) : this()
        {
        }

        public AccessPermissionsCompareVM(AccessPermissionCompareDto dto) : base("Issues/AccessPermissionsCompareView")
        {
            ConfigurationItems = new();
            foreach (var item in dto.ConfigurationItems)
            {
                ConfigurationItems.Add(new AccessPermisssionCompareCIVM(item));
            }
        }
    }
}
