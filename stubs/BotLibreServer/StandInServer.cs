// Stands in for the Bot Libre web server: the Bot Libre XML API over HttpListener, from an in-memory store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

namespace BotLibreServer;

public class StandInServer
{
    readonly List<XElement> bots;
    readonly Dictionary<string, XElement> users = new();
    readonly Dictionary<string, string[]> convs = new(); // id -> bot, last question, last reply
    /// <summary>
    /// Corrections are kept in memory only, keyed by the question alone, so one learnt answer is
    /// shared by every bot and is lost when the process ends.
    /// </summary>
    readonly Dictionary<string, string> learnt = new();
    readonly Dictionary<string, byte[]> speech = new();
    public readonly List<string[]> Flags = new(); // bot id, flagged reply, reason
    readonly byte[] png;
    HttpListener http;
    int next = 1;

    public StandInServer(string seedFile)
    {
        bots = XElement.Load(seedFile).Elements("instance").ToList();
        png = File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(seedFile)), "placeholder.png"));
    }

    public string Start(int port)
    {
        http = new HttpListener();
        http.Prefixes.Add($"http://127.0.0.1:{port}/");
        http.Start();
        new Thread(() => { try { while (true) Handle(http.GetContext()); } catch { } }) { IsBackground = true }.Start();
        return "http://127.0.0.1:" + port;
    }

    public void Stop() => http?.Close();

    void Handle(HttpListenerContext c)
    {
        int status = 200;
        var type = "text/xml; charset=utf-8";
        byte[] body;
        try
        {
            // Any path ending in an image extension gets the one placeholder PNG, labelled
            // image/png even for a .jpg or .gif, where the real site serves each bot's own image.
            var path = c.Request.Url.AbsolutePath.TrimStart('/');
            if (c.Request.HttpMethod == "POST" && path.StartsWith("rest/api/"))
                body = Encoding.UTF8.GetBytes(Api(path[9..], XElement.Load(c.Request.InputStream)).ToString(SaveOptions.DisableFormatting));
            else if (speech.TryGetValue(path, out body)) type = "audio/wav";
            else if (Regex.IsMatch(path, @"\.(png|jpe?g|gif)$", RegexOptions.IgnoreCase)) { body = png; type = "image/png"; }
            else throw Fail(404, "Not found: /" + path);
        }
        catch (Exception e)
        {
            status = e is HttpRequestException h ? (int)h.StatusCode : 400;
            type = "text/plain; charset=utf-8";
            body = Encoding.UTF8.GetBytes(e.Message);
        }
        var r = c.Response;
        try { r.StatusCode = status; r.ContentType = type; r.ContentLength64 = body.Length; r.OutputStream.Write(body); r.Close(); } catch { }
    }

    static Exception Fail(int status, string reason) => new HttpRequestException(reason, null, (HttpStatusCode)status);
    static string A(XElement e, string n) => (string)e.Attribute(n) ?? "";
    static bool Ok(XElement r, XElement u) => A(r, "token") is var t && t != "" && t == A(u, "token") || A(r, "password") is var p && p != "" && p == A(u, "password");

    static XElement Out(XElement e)
    {
        var x = new XElement(e);
        x.SetAttributeValue("greeting", null);
        x.SetAttributeValue("password", null);
        x.Elements("reply").Remove();
        return x;
    }

    XElement Me(XElement r)
    {
        var id = A(r, "user");
        if (id == "") return null;
        return users.TryGetValue(id, out var u) && Ok(r, u) ? u : throw Fail(403, "Invalid user or token");
    }

    XElement Bot(string id, XElement u)
    {
        var b = bots.FirstOrDefault(b => A(b, "id") == id) ?? throw Fail(404, "No bot with id " + id);
        if (A(b, "isPrivate") == "true" && A(b, "creator") != A(u ?? b, "user")) throw Fail(403, "This bot is private");
        return b;
    }

    XElement Api(string op, XElement r)
    {
        if (A(r, "application") == "") throw Fail(400, "Missing application id");
        XElement u;
        switch (op)
        {
            case "create-user":
                var id = A(r, "user");
                if (id == "") throw Fail(400, "Missing user id");
                if (A(r, "password") == "") throw Fail(400, "Missing password");
                if (users.ContainsKey(id)) throw Fail(403, "User id already taken: " + id);
                u = users[id] = new XElement("user", new[] { "user", "name", "email", "hint", "showName", "password" }.Select(n => new XAttribute(n, A(r, n))),
                    new XAttribute("token", Random.Shared.NextInt64(1L << 40, long.MaxValue)));
                return Out(u);
            case "check-user":
                if (!users.TryGetValue(A(r, "user"), out u)) throw Fail(403, "Invalid user id");
                return Ok(r, u) ? Out(u) : throw Fail(403, A(r, "password") != "" ? "Invalid password" : "Invalid token");
            case "check-instance":
                return Out(Bot(A(r, "id"), Me(r)));
            case "get-templates":
                return new XElement("instances", bots.Where(b => A(b, "isTemplate") == "true").Select(Out));
            case "get-instances":
                u = Me(r);
                var mine = A(r, "typeFilter") == "Personal";
                int.TryParse(A(r, "page"), out var page);
                return new XElement("instances", bots.Where(b => A(r, "type") is "" or "Bot"
                        && (mine ? A(b, "creator") == A(u ?? r, "user") : A(b, "isPrivate") != "true" && A(b, "isTemplate") != "true")
                        && (A(b, "name") + " " + (string)b.Element("description")).Contains(A(r, "filter"), StringComparison.OrdinalIgnoreCase))
                    .Skip(Math.Max(page, 0) * 56).Take(56).Select(Out));
            case "create-instance":
                u = Me(r) ?? throw Fail(403, "You must sign in to create a bot");
                var name = A(r, "name");
                if (name == "") throw Fail(400, "Missing bot name");
                var t = bots.FirstOrDefault(b => A(b, "isTemplate") == "true" && (A(b, "name") == A(r, "template") || A(b, "id") == A(r, "template")))
                    ?? throw Fail(404, "No template " + A(r, "template"));
                var nb = new XElement(t);
                foreach (var s in "thumbsUp thumbsDown stars size rank wins losses connects dailyConnects weeklyConnects monthlyConnects".Split(' ')) nb.SetAttributeValue(s, 0);
                foreach (var (k, v) in new[] { ("id", "" + (bots.Max(b => int.Parse(A(b, "id"))) + 1)), ("name", name), ("creator", A(u, "user")),
                    ("creationDate", DateTime.Now.ToString("yyyy-MM-dd")), ("isPrivate", A(r, "isPrivate") != "false" ? "true" : "false"), ("isTemplate", "false"), ("template", A(t, "name")) })
                    nb.SetAttributeValue(k, v);
                nb.SetElementValue("description", (string)r.Element("description") ?? "");
                bots.Add(nb);
                return Out(nb);
            case "chat":
                return Chat(r, Me(r));
        }
        throw Fail(404, "Unknown operation " + op);
    }

    XElement Chat(XElement r, XElement u)
    {
        var b = Bot(A(r, "instance"), u);
        var cid = A(r, "conversation");
        if (!convs.TryGetValue(cid, out var c))
        {
            if (cid == "") cid = (next++).ToString();
            convs[cid] = c = new[] { A(b, "id"), "", "" };
        }
        var m = (string)r.Element("message") ?? "";
        var q = Regex.Replace(Regex.Replace(m.ToLowerInvariant(), @"[^\w\s]", ""), @"\s+", " ").Trim();
        string reply;
        if (A(r, "offensive") == "true")
        {
            if (u == null) throw Fail(403, "You must sign in to flag a reply");
            Flags.Add(new[] { A(b, "id"), c[2], m });
            reply = "Thank you, that reply has been flagged.";
        }
        else
        {
            if (A(r, "correction") == "true")
            {
                if (c[1] == "" || q == "") throw Fail(400, "Nothing to correct");
                learnt[c[1]] = reply = m.Trim();
            }
            else if (q == "") reply = A(b, "greeting");
            else
            {
                var w = q.Split(' ').OrderByDescending(s => s.Length).First();
                // Replies come only from corrections learnt in this process, the seed's keyword
                // replies or two fixed fallbacks, not from the bot's own scripts on Bot Libre.
                reply = learnt.GetValueOrDefault(c[1] = q)
                    ?? b.Elements("reply").FirstOrDefault(k => Regex.IsMatch(q, $@"\b{Regex.Escape(A(k, "k"))}\b"))?.Value
                    ?? (m.Trim().EndsWith('?') ? $"Interesting question. What do you think about {w}?" : $"Why do you say \"{m.Trim().TrimEnd('.', '!')}\"?");
            }
            c[2] = reply;
        }
        var emote = (reply + " " + m).ToLowerInvariant();
        var res = new XElement("response", new XAttribute("conversation", cid),
            new XAttribute("emote", new[] { ("LOVE", "love"), ("HAPPY", "happy|like|great|good|glad"), ("SAD", "sad|bad|sorry"), ("ANGER", "angry|hate") }
                .FirstOrDefault(e => Regex.IsMatch(emote, $@"\b({e.Item2})\b")).Item1 ?? "NONE"),
            new XElement("message", reply));
        if (A(r, "speak") == "true")
        {
            var path = $"speech/{next++}.wav";
            // The speech file is a faint sine tone, not spoken words as from the real site: about
            // 0.08 s a character and at least 0.5 s, so a 10-character reply gets 4000 samples.
            int n = (int)(8000 * Math.Max(0.5, 0.08 * reply.Length));
            var wav = new BinaryWriter(new MemoryStream());
            wav.Write("RIFF"u8); wav.Write(36 + n); wav.Write("WAVEfmt "u8); wav.Write(16); wav.Write((short)1); wav.Write((short)1);
            wav.Write(8000); wav.Write(8000); wav.Write((short)1); wav.Write((short)8); wav.Write("data"u8); wav.Write(n);
            for (int i = 0; i < n; i++) wav.Write((byte)(128 + 4 * Math.Sin(i * 0.35)));
            speech[path] = ((MemoryStream)wav.BaseStream).ToArray();
            res.SetAttributeValue("speech", path);
        }
        return res;
    }
}
