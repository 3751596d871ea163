/*
 * Lazily yields every file in a directory tree whose UTC last access time lies more than the given
 * span before now; the directory scan itself runs only once enumeration starts.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Pelbefen.Web.Console.Helpers
{
	public static class DirectoryHelper
	{
		public static IEnumerable<string> EnumerateUnusedFiles(string path, TimeSpan unuseTime)
		{
			var files = Directory.EnumerateFiles(path, "*", SearchOption.AllDirectories);
			foreach (var filePath in files)
			{
				var lastAccessTime = File.GetLastAccessTimeUtc(filePath);
				if ((DateTime.UtcNow - lastAccessTime) > unuseTime)
				{
					yield return filePath;
				}
			}
		}
	}
}
