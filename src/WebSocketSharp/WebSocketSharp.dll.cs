/*
 * Enum and interface declarations for a WebSocket library. They cover frame flags and opcodes,
 * connection and server states, HTTP authentication schemes and HTTP parser states. Several enums
 * are backed by byte or ushort so their values fit header fields directly.
 */
namespace WebSocketSharp {
    public enum ByteOrder {
        Little,
        Big,
    }
    public enum CompressionMethod : byte {
        None = 0,
        Deflate = 1,
    }
    internal enum Fin : byte {
        More = 0,
        Final = 1,
    }
    internal enum Mask : byte {
        Off = 0,
        On = 1,
    }
    /// <summary>
    /// Values are the four-bit opcode numbers carried in a WebSocket frame header. Codes 3 to 7 and
    /// 0xB to 0xF have no members.
    /// </summary>
    internal enum Opcode : byte {
        Cont = 0x0,
        Text = 0x1,
        Binary = 0x2,
        Close = 0x8,
        Ping = 0x9,
        Pong = 0xa,
    }
    internal enum Rsv : byte {
        Off = 0,
        On = 1,
    }
    /// <summary>
    /// Backed by ushort; the states run from 0 to 3 in connection order.
    /// </summary>
    public enum WebSocketState : ushort {
        Connecting = 0,
        Open = 1,
        Closing = 2,
        Closed = 3,
    }
}
namespace WebSocketSharp.Net {
    /// <summary>
    /// Each scheme is its own bit, so schemes combine with bitwise OR. For example, Digest | Basic
    /// is 1 + 8 = 9, Anonymous is 32768, and None is 0, meaning no bits set.
    /// </summary>
    public enum AuthenticationSchemes {
        None = 0,
        Digest = 1,
        Basic = 1 << 3,
        Anonymous = 1 << 15,
    }
    internal enum InputChunkState {
        None,
        Data,
        DataEnded,
        Trailer,
        End,
    }
    internal enum InputState {
        RequestLine,
        Headers,
    }
    internal enum LineState {
        None,
        Cr,
        Lf,
    }
}
namespace WebSocketSharp.Server {
    public interface IWebSocketSession {
        WebSocketSharp.Net.WebSockets.WebSocketContext Context { get; }
        string ID { get; }
        string Protocol { get; }
        System.DateTime StartTime { get; }
        WebSocketState State { get; }
    }
    internal enum ServerState {
        Ready,
        Start,
        ShuttingDown,
        Stop,
    }
}
