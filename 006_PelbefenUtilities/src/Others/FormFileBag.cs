using System;
using System.Collections.Generic;

namespace Pelbefen.Utilities.Others;

/// <summary>
/// Files cut out of inline content, waiting for upload. Disposing the bag disposes every file.
/// </summary>
public class FormFileBag : IDisposable
{
    public List<FormFileAndStream> Items { get; } = new();

    public void Add(FormFileAndStream file)
    {
        Items.Add(file);
    }

    /// <summary>
    /// Disposes every file; a file that fails to dispose does not stop the others.
    /// </summary>
    public void SafelyDisposeFilesInRepository()
    {
        foreach (var item in Items)
        {
            try
            {
                item?.Dispose();
            }
            catch (Exception)
            {
            }
        }
    }

    public void Dispose()
    {
        SafelyDisposeFilesInRepository();
    }
}
