/*
 * Enums for HTTP authentication schemes as bit flags (Digest 1, Basic 8 and Anonymous 32768
 * combine by OR) and for internal parsing states of chunked bodies, the request line versus
 * headers, and CR/LF line endings.
 */
namespace WebSocketSharp.Net
{
    [System.Flags]
    public enum AuthenticationSchemes
    {
        None = 0,
        Digest = 1,
        Basic = 8,
        Anonymous = 32768
    }

    internal enum InputChunkState
    {
        None = 0,
        Body = 1,
        BodyFinished = 2,
        Trailer = 3
    }

    internal enum InputState
    {
        RequestLine = 0,
        Headers = 1
    }

    internal enum LineState
    {
        None = 0,
        CR = 1,
        LF = 2
    }
}
