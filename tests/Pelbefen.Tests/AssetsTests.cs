using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;
using Xunit;

namespace Pelbefen.Tests;

public class AssetsTests
{
    // Synchronizing a hardware scan from another instance writes the scan row first, from a
    // shallow copy, and then each list of scanned elements through its own repository.
    [Fact]
    public void HardwareScanShallowCopy_KeepsTheScanColumns_AndLeavesOutElementsAndNavigations()
    {
        var agentId = Guid.NewGuid();
        var scan = new ScanHardware
        {
            AgentId = agentId,
            Agent = new Agent { Id = agentId },
            ScanDate = new DateTime(2026, 12, 1, 8, 30, 0)
        };
        scan.Processors.Add(new ScanWindowsProcessor { Manufacturer = "GenuineIntel" });

        ScanHardware copy = scan.ShallowCopy();

        Assert.NotSame(scan, copy);
        Assert.Equal(scan.Id, copy.Id);
        Assert.Equal(agentId, copy.AgentId);
        Assert.Equal(scan.ScanDate, copy.ScanDate);
        Assert.Null(copy.Agent);
        Assert.Empty(copy.Processors);
        Assert.Single(scan.Processors);
    }
}
