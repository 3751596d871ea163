/*
 * Defines fixed category identifiers, each a static readonly Guid parsed from its literal during
 * type initialization. The Definitions list pairs all fourteen identifiers with a display text.
 * Definitions lists them in a different order from the fields. Only the text, through its
 * [Predefined category] prefix, marks which entries are predefined.
 */
namespace Pelbefen.Shared;

using System;
using System.Collections.Generic;

public static class SystemCategoryCode
{
    public static readonly Guid GrantingAccessPermissions = new Guid("1097D6B5-B162-41C3-85A9-17F173559E21");

    public static readonly Guid UpdatingAccessPermissions = new Guid("259C486A-05CA-4D2D-B54B-25F186F65D80");

    public static readonly Guid RevokingAccessPermissions = new Guid("DDEB107A-4390-497C-8245-248170C7A5D5");

    public static readonly Guid HardwareFailure = new Guid("1AC17EB4-6784-4629-AE96-98A721163C5E");

    public static readonly Guid PrinterFailure = new Guid("2AC00CF0-551D-49D5-A3DD-13AF1CB7E5E6");

    public static readonly Guid MonitorFailure = new Guid("B08F7EEE-648F-49CE-A836-D717A26BAE8D");

    public static readonly Guid SoftwareFailure = new Guid("1ABA9DDC-0C25-4674-8FCC-261B85E0E854");

    public static readonly Guid EmailFailure = new Guid("7F0078E3-5C79-4D95-B950-FE8A3F0AB22C");

    /// <summary>
    /// Outlook and TheBat sit beside EmailFailure but are separate categories with their own ids,
    /// and nothing here links them.
    /// </summary>
    public static readonly Guid Outlook = new Guid("3346182A-D929-4F4A-B0DD-360246365981");

    public static readonly Guid TheBat = new Guid("328F6F74-3FB7-4AA6-B709-F7DB7C3D0F1D");

    public static readonly Guid AnonymousIncident = new Guid("D2F6B078-F680-4368-9921-D6794F7E2F69");

    public static readonly Guid SystemSoftwareUpdate = new Guid("63DD9238-5C8C-4F06-A404-AA389F37FA1A");
    public static readonly Guid OpinionOnChange = new Guid("E4CED515-CD5A-496C-B4DA-434BC7AC3F13");
    public static readonly Guid AssessmentOnChange = new Guid("F2F74642-2566-4EEE-A59A-899E1846989F");

    /// <summary>
    /// This list is declared after the Guid fields because static initializers run in textual
    /// order; moved above them, it would copy the fields before they are set. A new category field
    /// that is not added here stays out of Definitions.
    /// </summary>
    public static readonly IReadOnlyList<(Guid Id, string Text)> Definitions =
    [
        (GrantingAccessPermissions, "GrantingAccessPermissions"),
        (UpdatingAccessPermissions, "UpdatingAccessPermissions"),
        (RevokingAccessPermissions, "RevokingAccessPermissions"),
        (OpinionOnChange, "OpinionOnChange"),
        (AssessmentOnChange, "AssessmentOnChange"),
        (AnonymousIncident, "AnonymousIncident"),
        (SystemSoftwareUpdate, "[Predefined category] SystemSoftwareUpdate"),
        (HardwareFailure, "[Predefined category] HardwareFailure"),
        (PrinterFailure, "[Predefined category] PrinterFailure"),
        (MonitorFailure, "[Predefined category] MonitorFailure"),
        (SoftwareFailure, "[Predefined category] SoftwareFailure"),
        (EmailFailure, "[Predefined category] EmailFailure"),
        (Outlook, "[Predefined category] Outlook"),
        (TheBat, "[Predefined category] TheBat")
    ];
}
