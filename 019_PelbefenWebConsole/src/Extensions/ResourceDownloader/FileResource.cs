/*
 * Holds a file name with a stream of its content. Both stay settable after construction.
 */
namespace Pelbefen.Web.Console.Extensions.ResourceDownloader;

public class FileResource
{
    public FileResource(string filename, Stream content)
    {
        Filename = filename;
        Content = content;
    }

    public string Filename { get; set; }
    public Stream Content { get; set; }
}
