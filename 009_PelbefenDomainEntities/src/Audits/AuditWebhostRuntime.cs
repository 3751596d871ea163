/*
 * Describes one web host run by start date, host and version, and lists the AuditTransactions
 * recorded during that run.
 */
using System;
using System.Collections.Generic;
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Audits;

public class AuditWebhostRuntime : BaseModel
{
    public DateTime StartDate { get; set; }
    public string Host { get; set; }
    public string Version { get; set; }
    
    public ICollection<AuditTransaction> AuditTransactions;
}
