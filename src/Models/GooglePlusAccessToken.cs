/*
 * Holds an OAuth token response: the JSON-mapped fields access_token, token_type, expires_in and
 * refresh_token, plus a TokenExpiry time kept under its own property name.
 */
using Newtonsoft.Json;
using System;

namespace JW_Scheduler.Models
{
    public class GooglePlusAccessToken
    {
        [JsonProperty(PropertyName = "access_token")]
        public string AccessToken { get; set; }
        [JsonProperty(PropertyName = "token_type")]
        public string TokenType { get; set; }
        [JsonProperty(PropertyName = "expires_in")]
        public int ExpiresIn { get; set; }
        [JsonProperty(PropertyName = "refresh_token")]
        public string RefreshToken { get; set; }
        public DateTime TokenExpiry { get; set; }
    }
}
