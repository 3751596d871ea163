/*
 * Builds a Kendo tree of a scanned agent's hardware and software. The constructor creates an
 * expanded "Devices" root, and each Add method appends one branch with a leaf per item, returning
 * the builder so calls can be chained. Branches appear in the order the Add methods are called,
 * and Build hands back the root.
 */
using Kendo.Mvc.UI;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.Console.Models.Agent;

namespace Pelbefen.Web.Console.Models.Helpers
{
    public class AgentDevicesTreeViewModelBuilder : BaseVMBuilder
    {
        /// <summary>
        /// Created once in the constructor; every branch is added to its Items list.
        /// </summary>
        private TreeViewItemModel _root;
        public AgentDevicesTreeViewModelBuilder(IStringLocalizer localizer) : base(localizer)
        {
            // The Add methods write into _root.Items, so the root must exist before any of them
            // runs.
            AddRoot();
        }

        public AgentDevicesTreeViewModelBuilder AddProcessorsBranch(List<ScanWindowsProcessorVM> processors)
        {
            TreeViewItemModel processorBranch = new TreeViewItemModel()
            {
                Enabled = true,
                Text = _localizer["Processors"],
                Id = "TVProcessorsBranch",
                HasChildren = true,
                Items = new List<TreeViewItemModel>()
            };

            // Each processor becomes a leaf whose Id is the processor's Id as text. An empty list
            // still adds the branch, flagged HasChildren, with no leaves.
            foreach (var processor in processors)
            {
                processorBranch.Items.Add(new TreeViewItemModel()
                {
                    Text = processor.Name,
                    Id = processor.Id.ToString(),
                    HasChildren = false
                });
            }
            // Calling this method twice adds a second branch with the same Id
            // "TVProcessorsBranch".
            _root.Items.Add(processorBranch);
            return this;
        }

        public AgentDevicesTreeViewModelBuilder AddPhysicalMemoryBranch(List<ScanWindowsPhysicalMemoryVM> memory)
        {
            TreeViewItemModel memoryBranch = new TreeViewItemModel()
            {
                Enabled = true,
                Text = _localizer["Physical memory"],
                Id = "TVPhysicalMemoryBranch",
                HasChildren = true,
                Items = new List<TreeViewItemModel>()
            };

            foreach (var partition in memory)
            {
                memoryBranch.Items.Add(new TreeViewItemModel()
                {
                    Text = partition.Name,
                    Id = partition.Id.ToString(),
                    HasChildren = false
                });
            }
            _root.Items.Add(memoryBranch);
            return this;
        }

        public AgentDevicesTreeViewModelBuilder AddOperatingSystemBranch(List<ScanWindowsOperatingSystemVM> operatingSystems)
        {
            TreeViewItemModel operatingSystemBranch = new TreeViewItemModel()
            {
                Enabled = true,
                Text = _localizer["Operating System"],
                Id = "TVOperatingSystemBranch",
                HasChildren = true,
                Items = new List<TreeViewItemModel>()
            };

            // Same leaf pattern as the other branches: the name as text, the Id as a string, and
            // no children.
            foreach (var OS in operatingSystems)
            {
                operatingSystemBranch.Items.Add(new TreeViewItemModel()
                {
                    Text = OS.Name,
                    Id = OS.Id.ToString(),
                    HasChildren = false
                });
            }

            _root.Items.Add(operatingSystemBranch);
            
            return this;
        }

        /// <summary>
        /// Returns the same root instance rather than a copy, so later Add calls still change a
        /// tree already built.
        /// </summary>
        public TreeViewItemModel Build()
        {
            return _root;
        }

        private AgentDevicesTreeViewModelBuilder AddRoot()
        {
            _root = new TreeViewItemModel()
            {
                Enabled = true,
                Expanded = true,
                Text = _localizer["Devices"],
                Id = "TVDevicesBranch",
                HasChildren = true,
                Items = new List<TreeViewItemModel>()
            };

            return this;
        }
    }
}
