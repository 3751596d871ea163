/*
 * Carries the module that HasLicenseForModuleHandler looks up in the user's cached license before
 * granting access.
 */
using System;
using Microsoft.AspNetCore.Authorization;

namespace Pelbefen.Web.Console.Helpers;
public class HasLicenseForModuleRequirement : IAuthorizationRequirement
{
    public ModulePermission ModulePermission { get; set; }
    public HasLicenseForModuleRequirement(ModulePermission modulePermission)
    {
        this.ModulePermission = modulePermission;
    }
}
