/*
 * Minimal person entry for lists: id, full name, a single login, display value and an optional
 * photo id.
 */
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common;
using System;

namespace Pelbefen.Web.DTO.Core.Person;

public class PersonListDto : BaseDto
{
    public Guid Id { get; set; }
    public string FullName { get; set; }
    public string Login { get; set; }
    public string DisplayValue { get; set; }

    public Guid? PhotoId { get; set; }
}
