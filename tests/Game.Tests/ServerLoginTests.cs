using System;
using System.IO;
using System.Net.Sockets;
using GameServerStandIn;
using Protocols;
using Xunit;
using static Protocols.Error;

public class ServerLoginTests
{
    [Fact]
    public void ServerStandInAppliesTheAccountRules()
    {
        string seed = Path.Combine(Path.GetTempPath(), "seed-" + Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(seed, "{\"accounts\":[{\"account\":\"ann\",\"password\":\"pw\"},{\"account\":\"off\",\"password\":\"pw\",\"disabled\":true}]}");
        GameServer server = GameServer.Run(0, seed);
        try
        {
            using (TcpClient client = new TcpClient("127.0.0.1", server.Port))
            {
                NetworkStream stream = client.GetStream();
                Assert.True(((HeartbeatCfgNtf)Protocol.Read(stream).GetBody()).interval > 0);
                Assert.Equal(ErrorID.Error_Cannot_Find_Account, Ask<UserLoginRsp>(stream, new UserLoginReq { account = "bob", password = "pw" }).errorCode);
                Assert.Equal(ErrorID.Error_Password_Check_Failed, Ask<UserLoginRsp>(stream, new UserLoginReq { account = "ann", password = "px" }).errorCode);
                Assert.Equal(ErrorID.Error_Account_Disable, Ask<UserLoginRsp>(stream, new UserLoginReq { account = "off", password = "pw" }).errorCode);
                Assert.Equal(ErrorID.Error_Create_Duplicated_Account, Ask<CreateAccountRsp>(stream, new CreateAccountReq { account = "ann", password = "x" }).errorCode);
                Assert.Equal(ErrorID.Success, Ask<CreateAccountRsp>(stream, new CreateAccountReq { account = "bob", password = "pw" }).errorCode);
                UserLoginRsp login = Ask<UserLoginRsp>(stream, new UserLoginReq { account = "bob", password = "pw" });
                Assert.Equal(ErrorID.Success, login.errorCode);
                Assert.True(login.firstLogin);
                Assert.IsType<PlayerAttrClientNtf>(((RoleLoginNtf)Protocol.Read(stream).GetBody()).infos[EPlayerInfoType.Attr]);
            }
        }
        finally
        {
            server.Stop();
            File.Delete(seed);
        }
    }

    static T Ask<T>(NetworkStream stream, ProtoBody request) where T : ProtoBody
    {
        new Protocol(request).Write(stream);
        return (T)Protocol.Read(stream).GetBody();
    }
}
