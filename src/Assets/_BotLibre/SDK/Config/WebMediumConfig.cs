namespace BotLibre.SDK.Config {
    // Details shared by every kind of content on the site.
    public class WebMediumConfig {
        public string id, name, description, type, avatar, creator, creationDate, categories, tags, website, license, thumbsUp, thumbsDown, stars;
        public bool isPrivate;
    }
}
