/*
 * Entity for a service category arranged as a tree. ParentId and Parent point up, and
 * InverseParent holds the children. Name, Description and FullPathName are TranslationEF
 * references, with NameId and DescriptionId as keys. NameOld and DescriptionOld keep the plain
 * strings. The class implements ISoftDeleteable and records RemovedDate and RemovedBy.
 */
using Pelbefen.DataAccess.Entities.ModelPartials;
using Pelbefen.DataAccess.Entities.Models.Translations;

namespace Pelbefen.DataAccess.Entities.Models;

public class ServiceCategoryEF : HorizonEntityBase, ISoftDeleteable
{
    public ServiceCategoryEF()
    {
        // The children set starts empty so subcategories can be attached to a new category before
        // it is saved.
        InverseParent = new HashSet<ServiceCategoryEF>();
    }

    public Guid? IconFileResourceId { get; set; }
    /// <summary>
    /// A null ParentId leaves Parent unset, which places the category at the top of the tree.
    /// </summary>
    public Guid? ParentId { get; set; }

    public string? NameOld { get; set; }
    public TranslationEF Name { get; set; }
    public Guid? NameId { get; set; }

    public string? DescriptionOld { get; set; }
    public TranslationEF Description { get; set; }
    public Guid? DescriptionId { get; set; }
    public TranslationEF FullPathName { get; set; }

    public string? Icon { get; set; }
    public int? OrderIndex { get; set; }
    public Guid? SystemCategoryCode { get; set; }
    public string? ExternalKey { get; set; }

    public virtual ServiceCategoryEF? Parent { get; set; }
    public virtual ICollection<ServiceCategoryEF> InverseParent { get; set; }

    /// <summary>
    /// RemovedDate and RemovedById are nullable, so a category with both empty has no recorded
    /// removal.
    /// </summary>
    public DateTime? RemovedDate { get; set; }
    public Guid? RemovedById { get; set; }

    public PersonEF RemovedBy { get; set; }
}
