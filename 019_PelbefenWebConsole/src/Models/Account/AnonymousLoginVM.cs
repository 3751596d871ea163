/*
 * Carries the optional tenant, numeric agent id and return address posted for an anonymous
 * sign-in.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc.ModelBinding;

namespace Pelbefen.Web.Console.Models.Account
{
    public class AnonymousLoginVM
    {
        public Guid? TenantId { get; set; }

        public int? AgentId { get; set; }

        public string ReturnUrl { get; set; }
    }
}
