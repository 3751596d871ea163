/*
 * Parses a vSphere REST category detail response, reading id, name, description and cardinality
 * from its top-level value object.
 */
using System;
using System.Text.Json;

namespace Pelbefen.ExternalCommunication.VMWare;

public class VCategoryTagValue
{
    public VCategoryTagValue(string json)
    {
        var doc = JsonDocument.Parse(json);
        try
        {
            // A missing property makes GetProperty throw KeyNotFoundException out of the
            // constructor; the finally block still disposes the document.
            var value = doc.RootElement.GetProperty("value");
            // Properties
            VIdUrn = value.GetProperty("id").GetString();
            Name = value.GetProperty("name").GetString();
            Description = value.GetProperty("description").GetString();
            Cardinality = value.GetProperty("cardinality").GetString();
        }
        finally
        {
            doc.Dispose();
        }
    }
    public Guid Id { get; set; }
    public string? VIdUrn { get; set; }
    public string? Name { get; set; }
    public string? Description { get; set; }
    public string? Cardinality { get; set; }
}
