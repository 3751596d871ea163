/*
 * Records one network scan run: a start date, an optional end date, an integer scan type and
 * progress, and an optional network definition link.
 */
using System;

namespace Pelbefen.DataAccess.Entities.Models;

public class NetworkScanLogEF : HorizonEntityBase
{
    public DateTime StartDate
    {
        get; set;
    }

    public DateTime? EndDate
    {
        get; set;
    }

    public int ScanType
    {
        get; set;
    }

    public int Progress
    {
        get; set;
    }

    public Guid? NetworkDefinitionId
    {
        get; set;
    }

    public NetworkDefinitionEF NetworkDefinition
    {
        get; set;
    }
}
