/*
 * Models a JSON document that lists online devices and their XVC state, with one DeviceConfigInfo
 * per entry keyed in DeviceList, and reads and writes it with Newtonsoft.Json. FromJson and the
 * ToJson extension share the same Settings. Those settings ignore $-metadata properties and indent
 * their output. They also stop the reader from turning date-like strings into dates by itself,
 * leaving DateTime values to an ISO converter that assumes UTC when the text has no zone. The
 * XVCEnabled and XVCRunning flags travel as the strings "true" and "false" through
 * ParseStringConverter.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BELDEVIA.Config
{
    class XvcDebugConfig
    {
        [JsonProperty("AllOnlineDevices")]
        public List<string> AllOnlineDevices { get; set; }

        [JsonProperty("XVCEnabledDevices")]
        public List<string> XvcEnabledDevices { get; set; }

        [JsonProperty("XVCRunningDevices")]
        public List<string> XvcRunningDevices { get; set; }

        [JsonProperty("UpdateTime")]
        public DateTime UpdateTime { get; set; }

        [JsonProperty("DeviceList")]
        public Dictionary<string, DeviceConfigInfo> DeviceList { get; set; }

        /// <summary>
        /// A new instance starts with empty lists and an empty dictionary rather than null, so it
        /// serializes as empty arrays and an empty object.
        /// </summary>
        internal XvcDebugConfig()
        {
            AllOnlineDevices = new List<string>();
            XvcEnabledDevices = new List<string>();
            XvcRunningDevices = new List<string>();
            DeviceList = new Dictionary<string, DeviceConfigInfo>();
        }

        /// <summary>
        /// Passing the JSON literal null returns null, and malformed JSON throws from Newtonsoft.
        /// </summary>
        public static XvcDebugConfig FromJson(string json) => JsonConvert.DeserializeObject<XvcDebugConfig>(json, BELDEVIA.Config.XvcDebugConfigConverter.Settings);
    }

    /// <summary>
    /// One device's XVC entry. Its two bool flags are written as quoted strings and must be read
    /// back as strings that Boolean.TryParse accepts.
    /// </summary>
    class DeviceConfigInfo
    {
        [JsonProperty("DeviceName")]
        public string DeviceName { get; set; }

        [JsonProperty("UpdateTime")]
        public DateTime UpdateTime { get; set; }

        [JsonProperty("XVCEnabled")]
        [JsonConverter(typeof(BELDEVIA.Config.ParseStringConverter))]
        public bool XvcEnabled { get; set; }

        [JsonProperty("XVCPort")]
        public int XvcPort { get; set; }

        [JsonProperty("XVCRunning")]
        [JsonConverter(typeof(BELDEVIA.Config.ParseStringConverter))]
        public bool XvcRunning { get; set; }

        [JsonProperty("LastErrorMsg")]
        public string LastErrorMsg { get; set; }
    }

    internal static class Serialize
    {
        /// <summary>
        /// Declared as an extension so callers can write config.ToJson(). It uses the same Settings
        /// as FromJson, so dates and layout survive a round trip.
        /// </summary>
        public static string ToJson(this XvcDebugConfig self) => JsonConvert.SerializeObject(self, BELDEVIA.Config.XvcDebugConfigConverter.Settings);
    }

    internal static class XvcDebugConfigConverter
    {
        /// <summary>
        /// A single shared instance. Changing it affects both reading and writing for every caller.
        /// </summary>
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore,
            Formatting = Formatting.Indented,
            DateParseHandling = DateParseHandling.None,
            Converters =
            {
                new Newtonsoft.Json.Converters.IsoDateTimeConverter { DateTimeStyles = System.Globalization.DateTimeStyles.AssumeUniversal }
            },
        };
    }



    // For serialize string bool convert, such as "true, false"
    internal class ParseStringConverter : JsonConverter
    {
        /// <summary>
        /// Accepts both bool and nullable bool.
        /// </summary>
        public override bool CanConvert(Type t) => t == typeof(bool) || t == typeof(bool?);

        /// <summary>
        /// The token is read as a string and parsed case-insensitively, so "True" and "false"
        /// succeed while "yes" or "1" throw. A JSON null returns null before any parsing.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;
            bool value;
            if (Boolean.TryParse(serializer.Deserialize<string>(reader), out value))
            {
                return value;
            }
            throw new Exception("Cannot unmarshal type bool");
        }

        /// <summary>
        /// Writes a bool as a quoted string, so XvcEnabled = true becomes "XVCEnabled": "true". A
        /// null value is written as JSON null.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
        {
            if (untypedValue == null)
            {
                serializer.Serialize(writer, null);
                return;
            }
            string boolString;
            if ((bool)untypedValue == true)
            {
                boolString = "true";
            }
            else
            {
                boolString = "false";
            }
            serializer.Serialize(writer, boolString);
        }

        /// <summary>
        /// A reusable instance, for code that adds this converter to a converter list.
        /// </summary>
        public static readonly ParseStringConverter Singleton = new ParseStringConverter();
    }
}
