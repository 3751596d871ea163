/*
 * Block model that lists assignees, each possibly paired with an absent person, and flags whether
 * the block is active and whether job titles are shown.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Web.DTO.Core.Person;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Core.Person;

public class AssigneePersonWithAbsentPersonBlockVM
{
    public bool IsActive { get; set; }

    public bool ShowJobTitle {  get; set; }

    public List<AssigneePersonWithAbsentPersonVM> Assignee { get; set; }
}
