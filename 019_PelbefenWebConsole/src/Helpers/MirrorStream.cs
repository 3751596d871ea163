/*
 * A stream wrapper that serves reads, seeks, length and position from a backing stream. It copies
 * bytes written through Write and WriteAsync to a second mirror stream as well.
 */
namespace Pelbefen.Web.Console.Helpers;

public class MirrorStream : Stream
{
    private readonly Stream _backing;
    private readonly Stream _mirror;
    private readonly bool _leaveOpen;

    public MirrorStream(Stream backing, Stream mirror, bool leaveOpen = true)
    {
        _backing = backing;
        _mirror = mirror;
        _leaveOpen = leaveOpen;
    }

    // Properties
    public override bool CanRead => _backing.CanRead;
    /// <summary>
    /// Seeking and position affect only the backing stream. The mirror just receives bytes in the
    /// order they are written.
    /// </summary>
    public override bool CanSeek => _backing.CanSeek;
    public override bool CanWrite => _backing.CanWrite;
    public override long Length => _backing.Length;
    public override long Position
    {
        get => _backing.Position;
        set => _backing.Position = value;
    }

    // Methods
    public override void Flush()
    {
        // Flushes the backing stream before the mirror.
        _backing.Flush();
        _mirror.Flush();
    }

    public override async Task FlushAsync(CancellationToken cancellationToken)
    {
        await _backing.FlushAsync(cancellationToken);
        await _mirror.FlushAsync(cancellationToken);
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
        return _backing.Read(buffer, offset, count);
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
        return _backing.Seek(offset, origin);
    }

    public override void SetLength(long value)
    {
        _backing.SetLength(value);
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
        // The backing stream is written first, so if that write throws, the mirror never receives
        // those bytes.
        _backing.Write(buffer, offset, count);
        _mirror.Write(buffer, offset, count);
    }

    public override async Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken)
    {
        // The two writes are awaited one after the other, not in parallel, so the mirror's order
        // matches the backing stream's.
        await _backing.WriteAsync(buffer.AsMemory(offset, count), cancellationToken);
        await _mirror.WriteAsync(buffer.AsMemory(offset, count), cancellationToken);
    }

}
