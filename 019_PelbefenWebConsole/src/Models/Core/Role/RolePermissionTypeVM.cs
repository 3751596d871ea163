/*
 * Tells whether a role permission entry grants or revokes; the explicit 0 and 1 keep the numeric
 * values fixed.
 */
using System.ComponentModel.DataAnnotations;
using AutoMapper;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Resources;

namespace Pelbefen.Web.Console.Models.Core.Role
{
    public enum RolePermissionTypeVM
    {
        Grant = 0,
        Revoke = 1,
    }
}
