/*
 * Links one contact to an optional person and an optional organization; the constructor assigns a
 * fresh Id.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Core;
public class ContactRelation : BaseModel
{
    public ContactRelation()
    {
        Id = Guid.NewGuid();
    }

    public Guid ContactId
    {
        get;
        set;
    }

    public Guid? PersonId { get; set; }

    public Guid? OrganizationId { get; set; }

    public DateTime? CreatedDate { get; set; }
}
