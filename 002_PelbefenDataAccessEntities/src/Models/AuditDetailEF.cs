/*
 * One changed column within an audit: the table, column and record Id, with old and new values
 * stored as strings, grouped under an AuditTransactionEF.
 */
using System;

namespace Pelbefen.DataAccess.Entities.Models;

public class AuditDetailEF : HorizonEntityBase
{
    public Guid AuditTransactionId { get; set; }
    public AuditTransactionEF AuditTransaction { get; set; }

    public string ModifiedTable { get; set; }
    public string ModifiedColumn { get; set; }
    public Guid ModifiedRecord { get; set; }
    public string OldValue { get; set; }
    public string NewValue { get; set; }
}
