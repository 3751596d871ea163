/*
 * Form model holding the RedmineAdminApiKey and RedmineApiBaseUrl settings, each labelled with its
 * own property name through Display.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    public class RedmineConfigurationVM
    {

        [Display(Name = "RedmineAdminApiKey")]
        public string RedmineAdminApiKey { get; set; }

        [Display(Name = "RedmineApiBaseUrl")]
        public string RedmineApiBaseUrl { get; set; }
}
}
