/*
 * Audit transaction that groups AuditDetailEF rows. It is tied to one webhost runtime and stores
 * an operation date and a runtime in milliseconds.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.DataAccess.Entities.Models;

public class AuditTransactionEF : HorizonEntityBase
{
    public AuditTransactionEF()
    {
        // AuditDetail starts as an empty set, so details can be added to a new instance without a
        // null check.
        AuditDetail = new HashSet<AuditDetailEF>();
    }

    public Guid IdentityId { get; set; }

    public Guid AuditWebhostRuntimeId { get; set; }
    public AuditWebhostRuntimeEF AuditWebhostRuntime { get; set; }

    public DateTime OperationDate { get; set; }
    public int RuntimeMs { get; set; }

    public ICollection<AuditDetailEF> AuditDetail { get; set; }
}
