/*
 * Flat person row with an absence flag and an optional substitute, given by id and display value.
 */
using System;

namespace Pelbefen.Web.DTO.Core.Person;

public class PersonWithAbsenceInlineDto
{
    public Guid Id { get; set; }
    public bool IsAbsent { get; set; }
    public string DisplayValue { get; set; }
    public string FullName { get; set; }

    public Guid? SubstituteId { get; set; }
    public string SubstituteDisplayValue { get; set; }
}
