/*
 * Defines fixed dictionary identifiers, with the grant, update and revoke value identifiers kept
 * in a separate class that is not static.
 */
namespace Pelbefen.Shared;

using System;

public static class SystemDictionaryCode
{
    /// <summary>
    /// Holds the same Guid literal as SystemFormCode.Incident, so the two compare as equal.
    /// </summary>
    public static readonly Guid SyvafenIssueType = new Guid("7353A8D3-07EC-46BE-A1E0-BA2551637874");

    public static readonly Guid PermissionActionType = new Guid("605D87ED-714D-4116-AB55-1A5A5A4ED0C8");
}

public class SystemDictionaryValueCode
{
    public static readonly Guid PermissionActionType_Grant = new Guid("D0E1652F-CE5B-4C16-9ACE-D212F67E6F0E");
    public static readonly Guid PermissionActionType_Update = new Guid("7758E217-3A98-4DB0-99DD-5858638AF81A");
    public static readonly Guid PermissionActionType_Revoke = new Guid("413AE2F8-C7D9-4718-8652-4C7DB1C33D7F");
}
