using Pelbefen.Web.Console.Models.Core.UserIdentity;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.Account
{
    /// <summary>
    /// Choices for a user who has more than one identity; the ids are kept as strings.
    /// </summary>
    public class SelectIdentityVM
    {
        public List<UserIdentityVM> AvalaibleIdentities { get; set; }
        public string SelectedIdentityId { get; set; }
        public string DefaultIdentityId { get; set; }
        public bool RememberMe { get; set; }
    }
}
