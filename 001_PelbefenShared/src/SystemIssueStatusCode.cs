/*
 * Defines fixed identifiers for the seven issue statuses, one static readonly Guid each, created
 * once at type initialization. The class defines no order or transitions between them.
 */
namespace Pelbefen.Shared;

using System;

public static class SystemIssueStatusCode
{
    public static readonly Guid New = new Guid("F4A2D1F0-E5FC-468F-886E-1DEDDD06DDA0");

    public static readonly Guid InProgress = new Guid("CD965E61-0B6C-4979-A452-25AF9C985373");

    public static readonly Guid Resumed = new Guid("A213C5AC-488E-4D21-A5F0-32A8D71B5DAC");

    public static readonly Guid OnHold = new Guid("9A71E348-01C1-407F-B96A-0D068767CB91");

    public static readonly Guid Closed = new Guid("F1A69B6C-E073-42DD-9CBC-9AC0B8BC10ED");

    public static readonly Guid Canceled = new Guid("F3A0D925-62A3-4D82-994C-06F1736BD17C");

    public static readonly Guid Resolved = new Guid("2545ECFA-F836-4717-9BB6-A4B9184BA941");
}
