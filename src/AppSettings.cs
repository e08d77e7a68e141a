/*
 * Holds the settings that Common loads from and saves to a JSON file: API and auth endpoints,
 * client credentials, scope, support address and tokens.
 */
using System;

namespace Ralrorel.SyncSide
{
    public class AppSettings
    {
        public string ApiUrl { get; set; }
        public string AuthUrl { get; set; }
        /// <summary>
        /// Client_Id, Client_Secret and Scope may be stored encoded: GetAuthorizeToken decodes any
        /// of them that holds more than three '!' characters.
        /// </summary>
        public String Client_Id { get; set; }
        public string Client_Secret { get; set; }
        public String Scope { get; set; }
        public string SupportEmailAddress { get; set; }
        public String Token { get; set; }
        public string RefreshToken { get; set; }
    }
}
