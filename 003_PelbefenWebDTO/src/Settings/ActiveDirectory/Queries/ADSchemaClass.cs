/*
 * Implicitly numbered, so User is zero and thus the default value.
 */
namespace Pelbefen.Web.DTO.Settings.ActiveDirectory.Queries;

public enum ADSchemaClass
{
    User,
    Workstation
}
