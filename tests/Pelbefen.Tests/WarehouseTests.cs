/*
 * Checks that WarehouseSerialNumberHelper keeps a newline-separated list of serial numbers. Add
 * merges lists without repeats, Remove drops an issued number, and Split of null yields nothing.
 */
using Pelbefen.BusinessLogic.Services.Warehouse;
using Xunit;

namespace Pelbefen.Tests;

public class WarehouseTests
{
    // The serial numbers a warehouse item carries, as documents receive and issue them.
    [Fact]
    public void SerialNumbers_AreAddedOnceAndRemovedAsDocumentsMoveThem()
    {
        var nl = Environment.NewLine;

        // SN-200 is in both lists but is held only once.
        var received = WarehouseSerialNumberHelper.Add("SN-100" + nl + "SN-200", "SN-200" + nl + "SN-300");
        Assert.Equal(new[] { "SN-100", "SN-200", "SN-300" }, WarehouseSerialNumberHelper.Split(received));

        var issued = WarehouseSerialNumberHelper.Remove(received, "SN-100");
        Assert.Equal(new[] { "SN-200", "SN-300" }, WarehouseSerialNumberHelper.Split(issued));
        Assert.Empty(WarehouseSerialNumberHelper.Split(null));
    }
}
