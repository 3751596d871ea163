/*
 * Pairs an issue with a person through required IssueId and UserId keys; UserId points to
 * PersonEF.
 */
using System;

namespace Pelbefen.DataAccess.Entities.Models;

public class IssueUserAccessEF : HorizonEntityBase
{
    public Guid IssueId { get; set; }
    public IssueEF Issue { get; set; }
    
    public Guid UserId { get; set; }
    public PersonEF User { get; set; }
    
    public IssueUserAccessEF()
    {
    }
}
