/*
 * Defines fixed person identifiers. The class is not static, but it holds only static readonly
 * Guid fields set at type initialization.
 */
namespace Pelbefen.Shared;

using System;

public class SystemPersonCode
{
    public static readonly Guid Admin = new Guid("F6D6D49B-BB0D-493D-ACDF-AC9A97768CA7");

    public static readonly Guid MobileAgent = new Guid("EECCB103-E27A-4ADD-B2E3-5FC5AECF32B3");

    public static readonly Guid WindowsAgent = new Guid("854D1795-23F2-4F06-B3CF-4877EFAD62F8");

    public static readonly Guid AnonymousPortalUser = new Guid("693A63A5-B7F5-4D18-9FB4-C3A50BCEBAF4");
}
