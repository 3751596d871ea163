/*
 * Maps one Android agent from an AgentDto into the row model used by the mobile agent grid, with a
 * parameterless constructor for model binding. The mapping constructor copies the DTO fields,
 * prefixes the OS version, takes the location name from the DTO's organizational structure and
 * fixes IsConnected once from the time since the last report; UsedBy is not set there.
 * LastSeenDisplay works from the same last-seen time but recomputes the elapsed span on every
 * read.
 */
using Pelbefen.Web.Console.Models.Core.Person;
using Pelbefen.Web.DTO.AgentsInventory;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgent;

public class AndroidAgentVM
{
    public Guid Id { get; set; }

    [Display(Name = "Name")]
    public string Name { get; set; }

    [Display(Name = "Model")]
    public string Model { get; set; }

    [Display(Name = "Vendor")]
    public string Vendor { get; set; }

    [Display(Name = "IMEI No")]
    public string? IMEINo { get; set; }

    [Display(Name = "Serial No")]
    public string? SerialNo { get; set; }

    [Display(Name = "OS Version")]
    public string OperatingSystemVersion { get; set; }

    [Display(Name = "Agent version")]
    public string? AgentVersion { get; set; }

    [Display(Name = "Last activity")]
    public DateTime LastSeenDate { get; set; }

    [Display(Name = "Created date")]
    public DateTime CreatedDate { get; set; }

    [Display(Name = "Used by")]
    public PersonVM UsedBy { get; set; }

    [Display(Name = "Activation type")]
    public int? MobileDeviceActivationType { get; set; }

    [Display(Name = "Location")]
    public string OrganizationalStructureName { get; set; }

    [Display(Name = "Is connected")]
    public bool IsConnected { get; set; }

    public AndroidAgentVM()
    {
    }

    public AndroidAgentVM(AgentDto agent)
    {
        this.Id = agent.Id;
        this.Name = agent.Name;
        this.Model = agent.Model;
        this.Vendor = agent.Vendor;
        this.IMEINo = agent.IMEINo;
        this.SerialNo = agent.SerialNo;
        // A DTO value of "13" becomes "Android 13"; a null DTO value becomes just "Android "
        // because string concatenation treats null as empty.
        this.OperatingSystemVersion = "Android " + agent.OperatingSystemVersion;
        this.AgentVersion = agent.AgentVersion;
        this.LastSeenDate = agent.LastSeenDate;
        this.CreatedDate = agent.CreatedDate;
        this.MobileDeviceActivationType = agent.MobileDeviceActivationType;
        // Throws NullReferenceException if the DTO carries no organizational structure.
        this.OrganizationalStructureName = agent.OrganizationalStructure.Name;
        // Connected means last seen less than an hour ago by the local clock: 59 minutes ago gives
        // true, 61 minutes gives false. The flag is computed only here, so it does not change
        // while the object lives.
        var timeSpan = DateTime.Now - agent.LastSeenDate;
        IsConnected = timeSpan.TotalHours < 1;
    }

    public string LastSeenDisplay
    {
        get
        {
            var timeSpan = DateTime.Now - LastSeenDate;
            // Chooses the largest unit the elapsed span exceeds and prints that unit with every
            // smaller one, e.g. 1 day 2 hours 3 minutes 4 seconds gives "1d 2h 3m 4s" and 90
            // seconds gives "1m 30s".
            if (timeSpan.TotalDays > 1)
            {
                return $"{timeSpan.Days}d {timeSpan.Hours}h {timeSpan.Minutes}m {timeSpan.Seconds}s";
            }

            if (timeSpan.TotalHours > 1)
            {
                return $"{timeSpan.Hours}h {timeSpan.Minutes}m {timeSpan.Seconds}s";
            }

            if (timeSpan.TotalMinutes > 1)
            {
                return $"{timeSpan.Minutes}m {timeSpan.Seconds}s";
            }

            return $"{timeSpan.Seconds}s";
        }
    }
}
