/*
 * Pairs a UserGroupType with a localized label. DisplayName gives "" for other types or when no
 * localizer was supplied.
 */
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;

namespace Pelbefen.Web.Console.Models.Core.UserGroup
{
    public class UserGroupTypeVM
    {
        private IStringLocalizer _localizer;

        public UserGroupType Id { get; set; }

        /// <summary>
        /// Leaves _localizer null, so DisplayName returns "" for every type.
        /// </summary>
        public UserGroupTypeVM() { }

        public UserGroupTypeVM(UserGroupType id, IStringLocalizer localizer)
        {
            Id = id;
            _localizer = localizer;
        }



        public string DisplayName
        {
            get
            {
                switch (Id)
                {
                    case UserGroupType.Normal:
                        // The ?. and ?? operators make a null localizer produce "" instead of
                        // throwing.
                        return _localizer?["Issue Assignable Person Group"].Value ?? "";
                    case UserGroupType.User:
                        return _localizer?["User Group"].Value ?? "";
                    default:
                        break;
                }
                return "";
            }
        }
    }
}
