/*
 * Byte-backed enums for WebSocket frame header fields and settings, plus a ushort connection
 * state. Fin, Mask and Rsv mirror one-bit header flags, so each has only 0 and 1. Opcode uses the
 * protocol's frame opcode numbers, skipping 3 to 7.
 */
namespace WebSocketSharp
{
    public enum ByteOrder : byte
    {
        Little = 0,
        Big = 1
    }

    public enum CompressionMethod : byte
    {
        None = 0,
        Deflate = 1
    }

    internal enum Fin : byte
    {
        More = 0,
        Final = 1
    }

    internal enum Mask : byte
    {
        Unmask = 0,
        Mask = 1
    }

    public enum Opcode : byte
    {
        Cont = 0,
        Text = 1,
        Binary = 2,
        Close = 8,
        Ping = 9,
        Pong = 10
    }

    internal enum Rsv : byte
    {
        Off = 0,
        On = 1
    }

    public enum WebSocketState : ushort
    {
        Connecting = 0,
        Open = 1,
        Closing = 2,
        Closed = 3
    }
}
