/*
 * Packs file resources into an in-memory zip archive and returns the archive's bytes.
 */
using Pelbefen.Domain.Entities;
using System.IO.Compression;

namespace Pelbefen.BusinessLogic.Helpers;

public class ZipHelper
{
	public static async Task<byte[]> CreateZipAsync(
			IEnumerable<FileResource> files,
			CompressionLevel compression = CompressionLevel.Optimal)
	{
		using var ms = new MemoryStream();

		// The archive must be disposed before ToArray so that its central directory is written.
		// MemoryStream.ToArray still works after the stream is closed.
		using (var archive = new ZipArchive(ms, ZipArchiveMode.Create, leaveOpen: false))
		{
			foreach (var file in files)
			{
				var entry = archive.CreateEntry(
						file.Name.Replace("\\", "/"), // normalize path
						compression);

				using var entryStream = entry.Open();
				await entryStream.WriteAsync(file.Content, 0, file.Content.Length);
			}
		}

		return ms.ToArray();
	}


}
