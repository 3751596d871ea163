/*
 * Holds a document-type rule that allows either every document type or only the listed type ids,
 * and reports itself empty when it grants neither.
 */
namespace Pelbefen.Domain.Entities.AccessLevels.Parameters;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using Pelbefen.Shared.Common;
using Newtonsoft.Json;

public class DocumentWithTypeDataAccessLevelParams : DataAccessLevelParameters
{
    [System.ComponentModel.DataAnnotations.Display(Name = "All document types")]
    public bool AnyDocumentType { get; set; } = false;

    /// <summary>
    /// A null list counts the same as an empty one, so AnyDocumentType false with
    /// AllowedDocumentTypes null returns true.
    /// </summary>
    public bool IsEmpty() => !AnyDocumentType && (this.AllowedDocumentTypes is null || !this.AllowedDocumentTypes.Any());

    [System.ComponentModel.DataAnnotations.Display(Name = "Allowed document types")]
    public List<Guid> AllowedDocumentTypes { get; set; } = [];
}
