namespace BotLibre.SDK.Config {
    // A user account: login details and profile.
    public class UserConfig {
        public string user, password, token, hint, name, email;
        public bool showName;
    }
}
