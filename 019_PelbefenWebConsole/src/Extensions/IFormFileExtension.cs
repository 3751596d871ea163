/*
 * Reads an uploaded form file fully into memory as a byte array, or returns null when the file is
 * empty.
 */
namespace Pelbefen.Web.Console.Extensions;

public static class IFormFileExtension
{
    public static async Task<byte[]?> ToByteArrayAsync(this IFormFile file)
    {
        if (file.Length <= 0) return null;
        await using var stream = new MemoryStream();
        await file.CopyToAsync(stream);
        return stream.ToArray();
    }
}
