/*
 * Exposes two fixed Guids as static readonly fields, because C# cannot declare Guid constants.
 */
using System;

namespace Pelbefen.Shared.Helpdesk;

public class SystemIssueCommentTypeCode
{
    public static readonly Guid ResolveDescription = new Guid("D8527A61-48FB-4C55-BCF3-271F050E3108");
    public static readonly Guid CloseDescription = new Guid("1EBF4D09-BA9A-4593-8866-2B0BEB1CD000");
}
