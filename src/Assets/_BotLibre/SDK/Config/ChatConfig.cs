namespace BotLibre.SDK.Config {
    // One message to a bot.
    public class ChatConfig {
        public string instance, conversation, message;
        public bool speak, correction, offensive;
    }
}
