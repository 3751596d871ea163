/*
 * Three shapes of a database connection: the full read model with Id, a list row holding only Id
 * and Name, and an Id-less input shape that the create and update commands wrap. The full and
 * input shapes declare the same connection fields in the same order. Adding a field to one without
 * the other leaves them out of step.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.Settings.DatabaseConnection;
public class DatabaseConnectionDto : BaseDto
{
    public Guid Id { get; set; }
    public String Name { get; set; }
    public DatabaseConnectionEngine DatabaseEngine { get; set; }
    public String Server { get; set; }
    public String DatabaseName { get; set; }
    public String ServiceName { get; set; }
    public String SID { get; set; }
    public String UserName { get; set; }
    public String Password { get; set; }
    public String DBAPrivilege { get; set; }
    public Boolean ADAuthorization { get; set; }
}

/// <summary>
/// List row kept to Id and Name, so none of the connection fields appear here.
/// </summary>
public class DatabaseConnectionListDto : BaseDto
{
    public Guid Id { get; set; }
    public String Name { get; set; }
}

/// <summary>
/// Has no Id of its own and, unlike the other two shapes, does not derive from BaseDto.
/// </summary>
public class DatabaseConnectionToManipulationDto
{
    public String Name { get; set; }
    public DatabaseConnectionEngine DatabaseEngine { get; set; }
    public String Server { get; set; }
    public String DatabaseName { get; set; }
    public String ServiceName { get; set; }
    public String SID { get; set; }
    public String UserName { get; set; }
    public String Password { get; set; }
    public String DBAPrivilege { get; set; }
    public Boolean ADAuthorization { get; set; }
}
