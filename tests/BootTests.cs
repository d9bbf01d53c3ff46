using Network.Protocols;
using Xunit;

public class BootTests
{
    [Fact]
    public void ANewAccountIsSignedUpThenSignedIn()
    {
        Engine.SignIn("boot-test");
        Assert.False(string.IsNullOrEmpty(Network.NetManager.instance.token));
        Assert.Equal("boot-test", GameInstance.instance.myInfo.account_id);
        Assert.Equal(3, GameInstance.instance.myInfo.my_characters.Count);
    }
}
