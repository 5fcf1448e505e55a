namespace BotLibre.SDK {
    // Where the API lives and which application calls it.
    public class Credentials {
        public string url;
        public string applicationId;
    }
}
