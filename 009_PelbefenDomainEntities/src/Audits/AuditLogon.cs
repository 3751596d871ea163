/*
 * Records one login attempt with the entered login, client IP address, user agent, start time and
 * outcome, plus the linked Person through UserId. Both factory methods stamp SessionStartTime with
 * local DateTime.Now. CreateSuccesfullAttempt stores the person id, while CreateFailedAttempt
 * leaves UserId null and can also carry a DralaDexId. SessionEnded sets SessionEndTime later;
 * until it is called, SessionEndTime stays null.
 */
using System;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Users;

namespace Pelbefen.Domain.Entities.Audits;

public class AuditLogon : BaseModel
{
    public AuditLogon()
    {
    }

    public AuditLogon(Guid? personId, string enteredLogin, DateTime sessionStartTime, string iPAddress, string userAgent, bool isSuccesfull)
    {
        UserId = personId;
        SessionStartTime = sessionStartTime;
        EnteredLogin = enteredLogin;
        IPAddress = iPAddress;
        UserAgent = userAgent;
        IsSuccesfull = isSuccesfull;
    }

    public static AuditLogon CreateSuccesfullAttempt(Guid personId, string enteredLogin, string ipAddress, string userAgent)
    {
        return new AuditLogon(personId, enteredLogin, DateTime.Now, ipAddress, userAgent, true);
    }

    /// <summary>
    /// A null dralaDexId leaves DralaDexId at the Guid default, the same value BaseModel has when
    /// it is unset.
    /// </summary>
    public static AuditLogon CreateFailedAttempt(string enteredLogin, string ipAddress, string userAgent, Guid? dralaDexId = null)
    {
        return new AuditLogon(null, enteredLogin, DateTime.Now, ipAddress, userAgent, false)
        {
            DralaDexId = dralaDexId ?? default
        };
    }

    public void SessionEnded()
    {
        SessionEndTime = DateTime.Now;
    }

    public Person User { get; set; }

    public Guid? UserId { get; set; }

    public string EnteredLogin { get; set; }

    public DateTime SessionStartTime { get; set; }

    public DateTime? SessionEndTime { get; set; }

    public string IPAddress { get; set; }

    public string UserAgent { get; set; }

    public bool IsSuccesfull { get; set; }
}
