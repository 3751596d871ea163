/*
 * Join row linking a contact to a person or an organization. ContactId is required, while PersonId
 * and OrganizationId are both optional.
 */
using System;

namespace Pelbefen.DataAccess.Entities.Models;

public class ContactRelationEF : HorizonEntityBase
{
    public Guid ContactId { get; set; }
    public Guid? PersonId { get; set; }
    public Guid? OrganizationId { get; set; }
    public DateTime? CreatedDate { get; set; }

    public virtual ContactEF Contact { get; set; }
    public virtual OrganizationEF Organization { get; set; }
    public virtual PersonEF Person { get; set; }
}
