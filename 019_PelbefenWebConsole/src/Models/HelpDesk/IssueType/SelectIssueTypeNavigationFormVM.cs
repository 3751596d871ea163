/*
 * Model for a modal that lets the user pick one issue type from IssueTypes. The chosen id returns
 * in IssueTypeId, and IssueTypes starts as an empty list rather than null.
 */
using Pelbefen.Web.Console.Helpers.Validation;
using Pelbefen.Web.DTO.HelpDesk.IssueType;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueType;

public class SelectIssueTypeNavigationFormVM : ModalContentVM
{
    public Guid? IssueTypeId { get; set; }
    public string Data { get; set; }
    public List<IssueTypeDisplayVM> IssueTypes { get; set; }
    public SelectIssueTypeNavigationFormVM() : base("IssueTypes/SelectIssueTypeNavigationFormView")
    {
        IssueTypes = new();
    }
}
