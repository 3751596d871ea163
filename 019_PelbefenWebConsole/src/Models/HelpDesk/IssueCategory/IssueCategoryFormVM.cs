/*
 * Modal form model that pairs an issue category with its image upload, rendered by the
 * EditableIssueCategoryView partial.
 */
namespace Pelbefen.Web.Console.Models.HelpDesk.IssueCategory;

public class IssueCategoryFormVM : ModalContentVM
{

    public IssueCategoryVM IssueCategory { get; set; }

    public ImageUploadVM ImageUpload { get; set; }

    public IssueCategoryFormVM()
        : base("IssueCategories/EditableIssueCategoryView")
    {
    }

}
