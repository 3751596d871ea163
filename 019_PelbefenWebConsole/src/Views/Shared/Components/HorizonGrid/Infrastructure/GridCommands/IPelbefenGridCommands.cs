/*
 * Exposes a get-only list of action buttons a grid offers.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Views.Shared.Components.HorizonGrid.Infrastructure.GridCommands;

public interface IPelbefenGridCommands
{
    List<GridActionButton> Buttons { get; }
}
