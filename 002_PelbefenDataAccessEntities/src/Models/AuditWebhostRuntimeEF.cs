/*
 * Record of one host run, with start date, host and version strings. The constructor starts the
 * AuditTransaction set empty, so transactions can be added at once.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.DataAccess.Entities.Models;

public class AuditWebhostRuntimeEF : HorizonEntityBase
{
    public AuditWebhostRuntimeEF()
    {
        AuditTransaction = new HashSet<AuditTransactionEF>();
    }

    public DateTime StartDate { get; set; }
    public string Host { get; set; }
    public string Version { get; set; }

    public ICollection<AuditTransactionEF> AuditTransaction { get; set; }
}
