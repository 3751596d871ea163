/*
 * Plain row model listing an issue urgency by id, name and weight.
 */
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency;
using System;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueUrgency;

public class IssueUrgencyListVM
{
    public Guid? Id { get; set; }

    public string Name { get; set; }

    public int? Weight { get; set; }

    public IssueUrgencyListVM()
    {
    }
}
