/*
 * Tests the SDK directly against the server, with no scene: a private bot is refused to another
 * user, missing from that user's browse list, and listed first under the owner's Personal filter.
 */
using BotLibre.SDK;
using BotLibre.SDK.Config;
using BotLibre.SDK.Server;
using Xunit;

// The SDK against the stand-in server: rules the screens rest on but do not show.
public class ServerTests {
    [Fact]
    public void PrivateBotIsHiddenFromOtherUsersAndListedForItsOwner() {
        // The two connections share settings but act as two different users once each creates its
        // own account.
        SDKConnection owner = new SDKConnection(new BotLibreCredentials("app") { url = TestServer.Api });
        SDKConnection other = new SDKConnection(new BotLibreCredentials("app") { url = TestServer.Api });
        owner.Create(new UserConfig { user = "owner" + System.Environment.ProcessId, password = "pw" });
        other.Create(new UserConfig { user = "other" + System.Environment.ProcessId, password = "pw" });
        InstanceConfig bot = owner.Create(new InstanceConfig { name = "Secret", template = "Basic Bot", isPrivate = true });
        Assert.Equal("This bot is private", Assert.Throws<SDKException>(() => other.Fetch(new InstanceConfig { id = bot.id })).Message);
        Assert.DoesNotContain(other.Browse(new BrowseConfig { type = "Bot" }), b => b.id == bot.id);
        Assert.Equal(bot.id, owner.Browse(new BrowseConfig { type = "Bot", typeFilter = "Personal" })[0].id);
    }
}
