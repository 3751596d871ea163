/*
 * Defines fixed form identifiers as static readonly Guids parsed once at type initialization. Guid
 * equality ignores the letter case of the literals.
 */
namespace Pelbefen.Shared;

using System;

public static class SystemFormCode
{
    /// <summary>
    /// Has the same value as SystemDictionaryCode.SyvafenIssueType.
    /// </summary>
    public static readonly Guid Incident = new Guid("7353A8D3-07EC-46BE-A1E0-BA2551637874");

    public static readonly Guid ToDoTask = new Guid("0157419C-781E-49FB-AA3F-C6B48408AA5C");

    public static readonly Guid Document = new Guid("D8E000BD-FE57-43AE-9E63-BB7E5F229DEF");

    public static readonly Guid CostCenter = new Guid("C9F17275-E964-4E4A-80E1-4CA011C567BA");

    public static readonly Guid Organization = new Guid("0817F174-F198-4765-866C-CA3ADCAE120B");

    public static readonly Guid Contact = new Guid("E1CD3F8B-7A10-4250-9A9A-145901EA65AD");

    public static readonly Guid CloseIncident = new Guid("3746DBA9-7896-4AA7-86FB-30BAAA179A1B");
}
