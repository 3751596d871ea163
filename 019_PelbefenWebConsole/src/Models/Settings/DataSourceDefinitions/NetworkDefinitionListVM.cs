/*
 * Minimal id and name pair for a network definition.
 */
using System;

namespace Pelbefen.Web.Console.Models.Settings.DataSourceDefinitions
{
    public class NetworkDefinitionListVM
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
