/*
 * Light identifier for a domain controller: Id and Name, plus a separate DisplayValue string.
 */
using Pelbefen.Web.ApiClient;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions
{
    public class DomainControllerListVM
    {
        public Guid Id { get; set; }
        public string Name { get; set; }

        public string DisplayValue { get; set; }
    }
}
