/*
 * Is a blocking client for the Bot Libre web API. Each public call has Xml build one element
 * holding the application id and the call's values as attributes. Post sends that element to the
 * credentials URL plus the operation name and parses the reply. Parse then copies the reply's
 * attributes or child elements into a config object. Connect and Create(UserConfig) store the
 * returned account in User, and later calls made with the user flag send its user and token, until
 * Disconnect clears it. Every failure reaches the caller as an SDKException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Xml.Linq;
using BotLibre.SDK.Config;
using BotLibre.SDK.Server;

namespace BotLibre.SDK {
    // Synchronous XML-over-POST client of the Bot Libre web API.
    public class SDKConnection {
        /// <summary>
        /// A single static HttpClient is shared by every connection, and each request goes through
        /// its synchronous Send.
        /// </summary>
        static HttpClient client = new HttpClient();
        protected Credentials credentials;
        public bool Debug;
        public UserConfig User;

        public SDKConnection(Credentials credentials) {
            this.credentials = credentials;
        }

        public UserConfig Connect(UserConfig config) {
            // User is replaced by the parsed reply. Parse always returns an object, even when the
            // reply holds no matching fields.
            return this.User = Parse<UserConfig>(Post("check-user", Xml("user", false, null, "user", config.user, "password", config.password, "token", config.token)));
        }

        public void Disconnect() {
            this.User = null;
        }

        public UserConfig Create(UserConfig config) {
            return this.User = Parse<UserConfig>(Post("create-user", Xml("user", false, null, "user", config.user, "password", config.password,
                "hint", config.hint, "name", config.name, "email", config.email, "showName", config.showName)));
        }

        public T Create<T>(T config) where T : InstanceConfig, new() {
            return Parse<T>(Post("create-instance", Xml("instance", true, new XElement("description", config.description),
                "name", config.name, "template", config.template, "isPrivate", config.isPrivate)));
        }

        public T Fetch<T>(T config) where T : WebMediumConfig, new() {
            return Parse<T>(Post("check-instance", Xml("instance", true, null, "id", config.id)));
        }

        public List<InstanceConfig> GetTemplates() {
            return Post("get-templates", Xml("browse", false, null)).Elements("instance").Select(Parse<InstanceConfig>).ToList();
        }

        public List<WebMediumConfig> Browse(BrowseConfig config) {
            return new List<WebMediumConfig>(Post("get-instances", Xml("browse", true, null, "type", config.type, "typeFilter", config.typeFilter,
                "contentRating", config.contentRating, "filter", config.filter, "page", config.page)).Elements("instance").Select(Parse<InstanceConfig>));
        }

        public ChatResponse Chat(ChatConfig config) {
            return Parse<ChatResponse>(Post("chat", Xml("chat", true, new XElement("message", config.message), "instance", config.instance,
                "conversation", config.conversation, "speak", config.speak, "correction", config.correction, "offensive", config.offensive)));
        }

        public Uri FetchImage(string path) {
            return new Uri(this.credentials.url.Replace("/rest/api", "") + "/" + path);
        }

        /// <summary>
        /// The attributes come in name, value pairs. A null value leaves that attribute out,
        /// because SetAttributeValue with null removes it, and a null child adds nothing. Bools are
        /// written as "true" or "false".
        /// </summary>
        XElement Xml(string root, bool user, XElement child, params object[] attributes) {
            XElement xml = new XElement(root, new XAttribute("application", this.credentials.applicationId), child);
            // The user and token are added only when the call asks for them and someone is logged
            // in. Otherwise the request goes out without them.
            if (user && this.User != null) {
                xml.SetAttributeValue("user", this.User.user);
                xml.SetAttributeValue("token", this.User.token);
            }
            for (int i = 0; i < attributes.Length; i += 2) {
                xml.SetAttributeValue((string)attributes[i], attributes[i + 1]);
            }
            return xml;
        }

        XElement Post(string operation, XElement xml) {
            string url = this.credentials.url + "/" + operation;
            if (this.Debug) {
                UnityEngine.Debug.Log("POST " + url);
            }
            try {
                HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = new StringContent(xml.ToString(), Encoding.UTF8, "application/xml") });
                string body = new StreamReader(response.Content.ReadAsStream()).ReadToEnd();
                // When the status is not 200, the response body becomes the exception message.
                if (response.StatusCode != HttpStatusCode.OK) {
                    throw new SDKException(body);
                }
                return XElement.Parse(body);
            } catch (Exception e) {
                // An SDKException is thrown again as it is. Any other failure, such as a network
                // error or a body that is not XML, is wrapped in an SDKException with the same
                // message.
                throw e as SDKException ?? new SDKException(e.Message);
            }
        }

        static T Parse<T>(XElement xml) where T : new() {
            T config = new T();
            foreach (FieldInfo field in typeof(T).GetFields()) {
                // An attribute wins over a child element of the same name. A missing description
                // becomes "" while other missing fields stay null. Bool fields become true only
                // for the exact text "true", and every other public field is assumed to be a
                // string.
                string value = (string)xml.Attribute(field.Name) ?? (string)xml.Element(field.Name) ?? (field.Name == "description" ? "" : null);
                if (value != null) {
                    field.SetValue(config, field.FieldType == typeof(bool) ? (object)(value == "true") : value);
                }
            }
            return config;
        }
    }
}
