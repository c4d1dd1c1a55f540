/*
 * Checks the Protocol frame format and how it decodes, with the NetworkController's encoders
 * registered. One test encodes a response and reads back its length prefix, its two ID bytes and
 * its fields. The other places a frame with an unregistered ID ahead of a real one, to show that
 * reading continues past it.
 */
using System;
using System.IO;
using Protocols;
using Xunit;

public class ProtocolTests
{
    // The encoders NetworkController registers on Connect, bound to its instance.
    static void RegisterNetworkSerializers()
    {
        // Delegate.CreateDelegate binds the two methods to the NetworkController.Instance object
        // by name. Each test registers them itself, so the result does not depend on which test
        // runs first.
        ProtoBody.RegisterSerializeFunc(
            (ProtoBody.SerializeFunc)Delegate.CreateDelegate(typeof(ProtoBody.SerializeFunc), NetworkController.Instance, "SerializeProto"),
            (ProtoBody.DeserializeFunc)Delegate.CreateDelegate(typeof(ProtoBody.DeserializeFunc), NetworkController.Instance, "DeserializeProto"));
    }

    [Fact]
    public void FrameCarriesIdAndBodyBothWays()
    {
        RegisterNetworkSerializers();
        FriendDrawGiftRsp sent = new FriendDrawGiftRsp { error = Error.ErrorID.DrawStaminaLimit };
        sent.gifts.Add(new GiftFriend { roleId = 42, time = new DateTime(2024, 5, 6, 7, 8, 9) });
        sent.feedbacks.Add(7);
        // The bytes come from the full encoding path: the body goes through the registered
        // serializer, then the ID and the length prefix are added.
        byte[] frame = new Protocol(sent).ToBytes();

        // The first four bytes are a big-endian length that counts everything after them. A frame
        // of 30 bytes, for example, would carry 26 in its prefix.
        Assert.Equal(frame.Length - 4, (frame[0] << 24) | (frame[1] << 16) | (frame[2] << 8) | frame[3]);
        Assert.Equal(ProtoID.CMD_FRIEND_DRAWGIFT_RSP.ID, (frame[4] << 8) | frame[5]);

        Protocol read = Protocol.Read(new MemoryStream(frame));
        Assert.Same(ProtoID.CMD_FRIEND_DRAWGIFT_RSP, read.GetID());
        // The two ID bytes that follow the prefix are not part of the body, so the body is the
        // frame minus 6 bytes.
        Assert.Equal(frame.Length - 6, read.GetBodySize());
        FriendDrawGiftRsp got = (FriendDrawGiftRsp)read.GetBody();
        Assert.Equal(Error.ErrorID.DrawStaminaLimit, got.error);
        Assert.Equal(42UL, got.gifts[0].roleId);
        Assert.Equal(sent.gifts[0].time, got.gifts[0].time);
        Assert.Equal(new[] { 7UL }, got.feedbacks);
    }

    [Fact]
    public void UnknownIdReadsAsStaticNullAndNextFrameStillReads()
    {
        RegisterNetworkSerializers();
        MemoryStream stream = new MemoryStream();
        // The length 5 covers the two ID bytes 0xEA 0x60 and the three body bytes 1, 2, 3. Because
        // the length is honoured, the reader skips exactly this frame even though it cannot decode
        // it.
        stream.Write(new byte[] { 0, 0, 0, 5, 0xEA, 0x60, 1, 2, 3 }, 0, 9);
        new Protocol(new FriendApplyReq { roleId = 9 }).Write(stream);
        stream.Position = 0;

        Protocol unknown = Protocol.Read(stream);
        Assert.Same(ProtoID.CMD_STATIC_NULL, unknown.GetID());
        Assert.Null(unknown.GetBody());
        Assert.Equal(9UL, ((FriendApplyReq)Protocol.Read(stream).GetBody()).roleId);
        // Once the stream is used up, Read returns null rather than throwing.
        Assert.Null(Protocol.Read(stream));
    }
}
