/*
 * Provides the modal that lets the user pick an agent action type, together with the localized
 * list of types. The constructor that takes a localizer fills twelve entries, each pairing a
 * translated label with the int value of an AgentActionType. ActionTypes turns them into a
 * SelectList whose values are those ints, which the definition grid also reuses.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using System.ComponentModel.DataAnnotations;
namespace Pelbefen.Web.Console.Models.AgentInventory.AgentActionDefinition
{
    public class SelectAgentActionTypeVM : ModalContentVM
    {
        /// <summary>
        /// Nullable so that an empty choice fails the Required check instead of binding to 0.
        /// </summary>
        [Display(Name = "Action type")]
        [Required(ErrorMessage = "Action type is required!")]
        public int? SelectedActionTypeId { get; set; }
        /// <summary>
        /// Stays empty when the parameterless constructor is used, so ActionTypes then yields an
        /// empty list.
        /// </summary>
        private List<AgentActionTypeVM>
        _items = [];
        public SelectAgentActionTypeVM(IStringLocalizer localizer)
        : base("AgentActionType/SelectActionType")
        {
            // The entries appear in the order given here. Each label is looked up in the localizer
            // by its English text and falls back to that text when no translation exists.
            _items = [
                new AgentActionTypeVM(localizer["Distributing and installing MSI installation package"].Value, AgentActionType.DistributeAndInstallMsiPackage),
                new AgentActionTypeVM(localizer["Distributing and Installing Windows MSP Patch"].Value, AgentActionType.DistributeAndInstallMspHotfix),
                new AgentActionTypeVM(localizer["Distributing and running EXE executable file"].Value, AgentActionType.DistributeAndExecuteExecutableFile),
                new AgentActionTypeVM(localizer["Distributing and running BAT batch file"].Value, AgentActionType.DistributeAndExecuteBatchFile),
                new AgentActionTypeVM(localizer["Distributing and running PowerShell script"].Value, AgentActionType.DistributeAndExecutePowerShellScript),
                new AgentActionTypeVM(localizer["Distributing and importing REG registry file"].Value, AgentActionType.DistributeAndImportRegFile),
                new AgentActionTypeVM(localizer["Distributing files"].Value, AgentActionType.DistributeFiles),
                new AgentActionTypeVM(localizer["Invoking command line command (CMD)"].Value, AgentActionType.InvokeCMD),
                new AgentActionTypeVM(localizer["Updating system Windows service state"].Value, AgentActionType.UpdateWindowsServiceState),
                new AgentActionTypeVM(localizer["Closing system Windows process"].Value, AgentActionType.CloseWindowsProcess),
                new AgentActionTypeVM(localizer["Sending notification"].Value, AgentActionType.SendNotification),
                new AgentActionTypeVM(localizer["Invoking hardware/software scan"].Value, AgentActionType.InvokePelbefenScan)
            ];
        }
        /// <summary>
        /// Sets only the view path. This is the constructor to use where no localizer is at hand,
        /// as in model binding.
        /// </summary>
        public SelectAgentActionTypeVM() : base("AgentActionType/SelectActionType")
        {
        }
        /// <summary>
        /// Builds a new SelectList on every read. For CloseWindowsProcess, for example, the value
        /// is (int)AgentActionType.CloseWindowsProcess and the text is its localized label.
        /// </summary>
        public SelectList ActionTypes => new SelectList(_items, "ActionCode", "Name");
    }
    /// <summary>
    /// One list entry: the enum is stored as an int so that select lists and grid foreign columns
    /// can match it against numeric codes.
    /// </summary>
    public class AgentActionTypeVM
    {
        public AgentActionTypeVM(string name, AgentActionType actionCode)
        {
            ActionCode = (int)actionCode;
            Name = name;
        }
        public int ActionCode { get; set; }
        public string Name { get; set; }
    }
}
