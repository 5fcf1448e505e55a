namespace BotLibre.SDK {
    // Credentials for the Bot Libre site (or a stand-in set through DEFAULT_URL).
    public class BotLibreCredentials : Credentials {
        public static string DEFAULT_URL = "https://www.botlibre.com/rest/api";

        public BotLibreCredentials(string applicationId) {
            this.url = DEFAULT_URL;
            this.applicationId = applicationId;
        }
    }
}
