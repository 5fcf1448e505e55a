namespace BotLibre.SDK.Config {
    // A bot, with its template, avatar and usage figures.
    public class InstanceConfig : WebMediumConfig {
        public string template, instanceAvatar, size, rank, wins, losses, connects, dailyConnects, weeklyConnects, monthlyConnects;

        public string Stats() {
            return this.connects + " connects, " + this.dailyConnects + " today, " + this.weeklyConnects + " week, " + this.monthlyConnects + " month";
        }
    }
}
