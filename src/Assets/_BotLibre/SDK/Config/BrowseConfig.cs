namespace BotLibre.SDK.Config {
    // Which page of which bots to list.
    public class BrowseConfig {
        public string type, typeFilter, contentRating, filter, page;
    }
}
