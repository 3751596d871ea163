/*
 * A document status with an optional name, color and SystemStatusCode; all three fields are
 * nullable.
 */
using LinqToDB.Mapping;
using Pelbefen.Shared;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class DocumentStatusEF : HorizonEntityBase
    {
        public string? Name { get; set; }
        public string? Color { get; set; }
        public Guid? SystemStatusCode { get; set; }
    }
}
