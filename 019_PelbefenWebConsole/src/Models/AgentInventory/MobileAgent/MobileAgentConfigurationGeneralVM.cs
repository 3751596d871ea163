/*
 * Holds the general mobile agent settings edited in the console: the currently chosen agent
 * version code, the automatic update switch, and a fixed list of selectable agent versions. Every
 * instance builds its own copy of that list, so changes to one instance's list never reach
 * another. The list pairs a dotted version label with a numeric code string, and both columns rise
 * from the first entry to the last. MobileAgentConfigurationVM creates one of these in its
 * constructor and exposes it as General.
 */
using System.ComponentModel.DataAnnotations;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgent;

public class MobileAgentConfigurationGeneralVM
{
    /// <summary>
    /// Nullable string, so it stays null when nothing has been chosen or posted; it is meant to
    /// hold one of the Value strings from AgentVersions.
    /// </summary>
    [Display(Name = "Current agent version")]
    public string? MobileAgentCurrentVersionCode { get; set; }

    /// <summary>
    /// A plain bool, so it defaults to false when absent from a form post, since unchecked
    /// checkboxes send no value.
    /// </summary>
    [Display(Name = "Automatic agent update")]
    public bool MobileAgentAutomaticUpdate { get; set; }

    /// <summary>
    /// Declared as a public field rather than a property, so ASP.NET Core model binding does not
    /// fill it from a request; it only carries the options out to the view. No item is marked
    /// Selected, so any preselection has to come from the bound MobileAgentCurrentVersionCode.
    /// Entries are kept in ascending order of label and code, and a new version belongs at the end
    /// to keep that order.
    /// </summary>
    public List<SelectListItem> AgentVersions = new List<SelectListItem>()
    {
        new()
        {
            // Text is the label shown to the user and Value the string submitted when the item is
            // picked.
            Text = "1.4",
            Value = "1032"
        },
        new()
        {
            Text = "1.5",
            Value = "1033"
        },
        new()
        {
            Text = "1.6",
            Value = "1034"
        },
        new ()
        {
            Text = "1.6.1",
            Value = "1035"
        },
        new ()
        {
            Text = "1.6.2",
            Value = "1036"
        },

        new()
        {
            Text = "1.6.3",
            Value = "1037"
        },
        new ()
        {
            Text = "1.6.5",
            Value = "1039"
        },

        new ()
        {
            Text = "1.7.0",
            Value = "1041"
        },
        new ()
        {
            Text = "1.7.1",
            Value = "1042"
        },
        new ()
        {
            Text = "1.7.2",
            Value = "1043"
        },
        new ()
        {
            Text = "1.7.3",
            Value = "1044"
        },

        new ()
        {
            Text = "1.8.3",
            Value = "1048"
        },
        new ()
        {
            Text = "1.8.6",
            Value = "1051"
        },
        new ()
        {
            Text = "1.8.8",
            Value = "1054"
        },
        new ()
        {
            Text = "1.8.9",
            Value = "1055"
        },
        new ()
        {
            Text = "1.8.10",
            Value = "1056"
        },
        new ()
        {
            Text = "1.8.12",
            Value = "1058"
        },
        new ()
        {
            Text = "1.8.13",
            Value = "1059"
        },
        new ()
        {
            Text = "1.8.15",
            Value = "1061"
        },
        new ()
        {
            Text = "1.8.16",
            Value = "1062"
        },
        new ()
        {
            Text = "1.8.17",
            Value = "1063"
        },
        new ()
        {
            Text = "1.8.18.1",
            Value = "1065"
        },
        new ()
        {
            Text = "1.8.18.2",
            Value = "1066"
        },
        new ()
        {
            Text = "1.8.18.3",
            Value = "1067"
        },
        new ()
        {
            Text = "1.8.18.4",
            Value = "1068"
        },
        new ()
        {
            Text = "1.9.1.1",
            Value = "1076"
        },
        new ()
        {
            Text = "1.10",
            Value = "1077"
        },
        new ()
        {
            Text = "1.11.2",
            Value = "1081"
        },
        new ()
        {
            Text = "1.11.3",
            Value = "1082"
        },
        new ()
        {
            Text = "1.11.4",
            Value = "1083"
        },
        new ()
        {
            Text = "1.11.6.1",
            Value = "1086"
        },
        new ()
        {
            Text = "1.11.7.2",
            Value = "1089"
        },
        new ()
        {
            Text = "1.11.8",
            Value = "1090"
        },
        new ()
        {
            Text = "1.11.9",
            Value = "1091"
        },
        new ()
        {
            Text = "1.11.10",
            Value = "1092"
        },
        new ()
        {
            Text = "1.11.11",
            Value = "1093"
        },
        new ()
        {
            Text = "1.11.12",
            Value = "1094"
        },
        new ()
        {
            Text = "1.11.13",
            Value = "1095"
        },
        new ()
        {
            Text = "1.11.14",
            Value = "1096"
        },
        new ()
        {
            Text = "1.11.16",
            Value = "1100"
        },
        new ()
        {
            Text = "1.12",
            Value = "1101"
        },
        new ()
        {
            Text = "1.12.1",
            Value = "1102"
        },
        new ()
        {
            Text = "1.12.2",
            Value = "1103"
        },
        new ()
        {
            Text = "1.12.3.3",
            Value = "1108"
        },
        new ()
        {
            Text = "1.12.3.4",
            Value = "1109"
        },
        new ()
        {
            Text = "1.12.4",
            Value = "1110"
        },
        new ()
        {
            Text = "1.12.5",
            Value = "1111"
        },
        new ()
        {
            Text = "1.12.6",
            Value = "1112"
        },
        new ()
        {
            Text = "1.12.8",
            Value = "1114"
        },
        new ()
        {
            Text = "1.12.9",
            Value = "1115"
        },
        new ()
        {
            Text = "1.12.11",
            Value = "1117"
        },
        new ()
        {
            Text = "1.12.12",
            Value = "1118"
        },
        new ()
        {
            Text = "1.12.13",
            Value = "1119"
        },
        new ()
        {
            Text = "1.12.14",
            Value = "1120"
        },
        new ()
        {
            Text = "1.12.15",
            Value = "1121"
        },
        new ()
        {
            Text = "1.12.16",
            Value = "1122"
        },
        new ()
        {
            Text = "1.12.17",
            Value = "1123"
        },
        new ()
        {
            Text = "1.13",
            Value = "1124"
        },
        new ()
        {
            Text = "1.13.1",
            Value = "1125"
        },

        new ()
        {
            Text = "1.13.2",
            Value = "1126"
        },
        new ()
        {
            Text = "1.13.3",
            Value = "1127"
        },
        new ()
        {
            Text = "1.13.4",
            Value = "1128"
        },
        new ()
        {
            Text = "1.13.5",
            Value = "1129"
        },
        new ()
        {
            Text = "1.13.6",
            Value = "1130"
        },
        new ()
        {
            Text = "1.13.7",
            Value = "1131"
        },

    };
}
