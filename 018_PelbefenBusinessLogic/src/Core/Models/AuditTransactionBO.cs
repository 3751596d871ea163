/*
 * One audited operation: when it ran, how long it took in milliseconds, the webhost run it belongs
 * to and its detail rows.
 */
using System;
using System.Collections.Generic;
using Pelbefen.BusinessLogic.CMDB.Common.Models;

namespace Pelbefen.BusinessLogic.Core.Models;
public class AuditTransactionBO : BaseModelBO
{
    public DateTime OperationDate { get; set; }

    public int RuntimeMs { get; set; }
    
    public AuditWebhostRuntimeBO AuditWebhostRuntime { get; set; }

    
    public ICollection<AuditDetailBO> AuditDetails { get; set; }
}
