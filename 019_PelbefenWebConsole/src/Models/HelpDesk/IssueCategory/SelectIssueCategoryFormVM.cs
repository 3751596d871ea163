/*
 * Modal form model for choosing an issue category, optionally narrowed by issue type.
 * IssueCategoryId is required, and the constructor sets the view path and the id of the submit
 * button.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.HelpDesk.IssueType;
using Pelbefen.Web.Console.Models.Common;

namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCategory;

public class SelectIssueCategoryFormVM : ModalContentVM
{

    public Guid? IssueTypeId { get; set; }

    [Required]
    public Guid? IssueCategoryId { get; set; }

    public List<IssueTypeDto>? AvalaibleIssueTypes { get; set; }

    public bool ShowTypes { get; set; }

    public SelectIssueCategoryFormVM()
        : base("IssueCategories/SelectIssueCategoryView")
    {
        SubmitButtonId = "ButtonSaveCategory";
    }

}
