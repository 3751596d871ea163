using System;
using System.IO;
using Microsoft.AspNetCore.Http;

namespace Pelbefen.Utilities.Others;

/// <summary>
/// A form file together with the stream that holds its content; disposing closes the stream.
/// </summary>
public class FormFileAndStream : IDisposable
{
    public FormFileAndStream(Stream stream, IFormFile file)
    {
        Stream = stream;
        File = file;
    }

    public Stream Stream { get; }

    public IFormFile File { get; }

    public void Dispose()
    {
        Stream?.Dispose();
    }
}
