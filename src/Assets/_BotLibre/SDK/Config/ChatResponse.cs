namespace BotLibre.SDK.Config {
    // A bot's reply.
    public class ChatResponse {
        public string conversation, message, emote, speech;
    }
}
