/*
 * Plain data holder describing one deputy request from a sender to a receiver, with request and
 * update timestamps, the requesting employee's card details, and the level identifiers involved.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.DataAccess.Core.Repositories.Models;

public class MockDeputyCompanyDetails
{
    public Guid? Id { get; set; }

    public string Sender { get; set; }
    public string Receiver { get; set; }

    public string ReceiverAddress { get; set; }
    public string ReceiverCountry { get; set; }

    public DateTime? Requested { get; set; }

    public string Status { get; set; }
    public DateTime? LastUpdated { get; set; }

    public string RequestedByEmployee { get; set; }
    public int EmployeeCardNumber { get; set; }
    public string CardNoteOnMissingInformation { get; set; }
    /// <summary>
    /// Both level collections start as empty arrays, so callers can enumerate them without a null
    /// check unless null is assigned later.
    /// </summary>
    public IReadOnlyCollection<Guid> WorkAtLevels { get; set; } = Array.Empty<Guid>();
    public IReadOnlyCollection<Guid> AccessLevels { get; set; } = Array.Empty<Guid>();

    public const string Mock4DigitCode = "1001";
}
