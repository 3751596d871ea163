/*
 * Groups the AuditDetailDO column changes of one operation with its date, its run time in
 * milliseconds and the AuditWebhostRuntime it ran under.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;

namespace Pelbefen.Domain.Entities.Audits;

public class AuditTransaction : BaseModel
{
    public DateTime OperationDate { get; set; }
    public int RuntimeMs { get; set; }
    public AuditWebhostRuntime AuditWebhostRuntime { get; set; }
    public ICollection<AuditDetailDO> AuditDetails { get; set; }
}
