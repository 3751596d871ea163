/*
 * Modal model that gathers everything the person details view shows. This covers the person,
 * contacts, logins, organizations, deputies and user groups, plus grids for assets, asset history,
 * protocols, issues and access permissions.
 */
using Pelbefen.Web.Console.Models.AssetManagement.Protocol;
using Pelbefen.Web.Console.Models.CMDB.Asset;
using Pelbefen.Web.Console.Models.CMDB.AssetHistory;
using Pelbefen.Web.Console.Models.Core.Contact;
using Pelbefen.Web.Console.Models.Core.OrganizationPerson;
using Pelbefen.Web.Console.Models.Core.UserGroup;
using Pelbefen.Web.Console.Models.Core.UserLogin;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;

namespace Pelbefen.Web.Console.Models.Core.Person;

public class PersonDetailsVM : ModalContentVM
{
    public PersonVM Person { get; set; }

    public List<ContactVM> Contacts { get; set; }

    public List<UserLoginWithConditionalGroupsVM> Logins { get; set; }

    public List<OrganizationPersonVM> Organizations { get; set; }

    [System.ComponentModel.DataAnnotations.Display(Name = "Deputy managers")]
    public List<PersonVM> Deputies { get; set; }

    public AssetGridVM AssetGrid { get; set; }

    public AssetFullHistoryGridVM AssetsHistoryGrid { get; set; }

    public PersonProtocolGridVM ProtocolsGrid { get; set; }

    public PersonIssueGridVM IssuesGrid { get; set; }

    public AccessPermissionsGridVM AccessPermissionsGrid { get; set; }

    /// <summary>
    /// The internal setter lets code outside this assembly read the groups but not replace the
    /// list.
    /// </summary>
    public List<UserGroupVM> UserGroups {  get; internal set; }
}
