using System;
using System.IO;
using ProtoBuf;

namespace CyvaVio.Eikon.Ipc
{
    /// <summary>
    /// The frame of every message the proxies and stubs put on the bus (see the protocol in <see cref="ProxyBase"/>):
    /// the method slot it is for, the channel to answer on, and the serialized DTO.
    /// </summary>
    [ProtoContract]
    internal class WireEnvelope
    {
        #region Constants

        private const string StubChannelPrefix = "stub/";
        private const string ReplyChannelPrefix = "reply/";

        #endregion

        #region Properties

        /// <summary>The method slot: the order of <c>AddMethod</c> on both sides.</summary>
        [ProtoMember(2)]
        internal int MethodIndex { get; set; }

        /// <summary>The reply channel of the calling proxy; null on one-way requests and on replies.</summary>
        [ProtoMember(3)]
        internal string ReplyTo { get; set; }

        /// <summary>The DTO, serialized with protobuf-net.</summary>
        [ProtoMember(4)]
        internal byte[] Payload { get; set; }

        #endregion

        #region Channels

        /// <summary>The channel a stub listens on.</summary>
        internal static string StubChannel(string stubId)
        {
            return StubChannelPrefix + stubId;
        }

        /// <summary>A new reply channel, unique on the bus.</summary>
        internal static string NewReplyChannel()
        {
            return ReplyChannelPrefix + Guid.NewGuid().ToString("N");
        }

        #endregion

        #region Serialization

        /// <summary>Serializes <paramref name="dto"/> with protobuf-net.</summary>
        internal static byte[] Serialize<T>(T dto)
        {
            using (var stream = new MemoryStream())
            {
                Serializer.Serialize(stream, dto);
                return stream.ToArray();
            }
        }

        /// <summary>Deserializes a protobuf-net message; null or empty bytes give a DTO with default values.</summary>
        internal static T Deserialize<T>(byte[] bytes)
        {
            using (var stream = new MemoryStream(bytes ?? new byte[0]))
            {
                return Serializer.Deserialize<T>(stream);
            }
        }

        #endregion
    }
}
