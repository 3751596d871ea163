/*
 * Plain data holder for a compact person row: nullable id and photo id, full name, logins and cost
 * center.
 */
using System;

namespace Pelbefen.Web.Console.Models.Core.Person
{
    public class PersonInlineGridVM
    {
        public Nullable<Guid> Id { get; set; }
        public string FullName { get; set; }
        public Nullable<Guid> PhotoId { get; set; }
        public string Logins { get; set; }
        public string CostCenter { get; set; }
    }
}
