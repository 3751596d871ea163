/*
 * One application and version with its count; Id is not stored, so every read returns a different
 * new Guid.
 */
using Pelbefen.Utilities.Others;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.SoftwareScan;

public class ARPApplicationWithVersionCountVM : IIdentifiable<Guid>
{
    public Guid Id => Guid.NewGuid();

    [Display(Name = "Application name")]
    public string? ApplicationName { get; set; }

    [Display(Name = "Version")]
    public string? ApplicationVersion { get; set; }

    [Display(Name = "Count")]
    public int Count { get; set; }
}
