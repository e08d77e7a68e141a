/*
 * Talks to the client's services over HTTP: a token endpoint and an info call under AuthUrl for
 * login, and a GraphQL endpoint at BaseURL for queries. Login reuses a successful login for ten
 * minutes, then runs the token request and the info request again. A failure in the token step
 * clears the login state and is raised as ClientOfflineException. QueryCommand sends a converted
 * QueryRequest through one lazily built GraphQLHttpClient and returns its data together with the
 * error messages as plain strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using CORE.RequestAndResponses;
using CORE.Exceptions;
using CORE.Encryption;
using GraphQL.Client.Http;
using Ralrorel.SyncSide.Models;

namespace Ralrorel.SyncSide
{
    public class GraphQLDataAccess
    {
        GraphQLHttpClient _connection = null;
        /// <summary>
        /// Built on first use from BaseURL; changing BaseURL afterwards does not rebuild the
        /// client.
        /// </summary>
        GraphQLHttpClient Api { get { if (_connection  == null) SetupConnection(); return _connection; } }
        public string BaseURL { get; set; }
        string Token { get; set; }
        string RefreshToken { get; set; }
        AppSettings Settings => Common.Settings;
        /// <summary>
        /// MinValue makes the first Login call see the stamp as expired.
        /// </summary>
        DateTime LastLoginStamp { get; set; } = DateTime.MinValue;
        bool _isLoggedIn = false;

        public GraphQLDataAccess(string url)
        {
            BaseURL = url;
        }


        

        private void SetupConnection()
        {
            _connection = new GraphQL.Client.Http.GraphQLHttpClient(BaseURL, new GraphQL.Client.Serializer.Newtonsoft.NewtonsoftJsonSerializer());
        }

        public MessageResponse IsOnline()
        {
            try
            {
                Login();
                return MessageResponse.IsSuccessful();
            }
            catch (Exception ex)
            {
                return MessageResponse.HasFailed(ex.ToString());
            }
        }
        private void ResetLogin()
        {
            LastLoginStamp = DateTime.MinValue;
            _isLoggedIn = false;
        }

        public void Login()
        {
            // Example: a login at 9:00 is reused until 9:10; the first call after that resets the
            // state and logs in again.
            if (LastLoginStamp.AddMinutes(10) < DateTime.Now) ResetLogin();

            if (_isLoggedIn) return;
            DoLogin();
        }

        private void DoLogin()
        {
            var token = GetAuthorizeToken().GetAwaiter().GetResult();
            // The info request is waited for, so its failure fails the login before it is recorded.
            GetInfo(token).GetAwaiter().GetResult();
            Token = token;
            LastLoginStamp = DateTime.Now;
            _isLoggedIn = true;
        }

        /// <summary>
        /// Gets the authorization token.
        /// </summary>
        async Task<string> GetAuthorizeToken()
        {
            string client_id = Settings.Client_Id;
            string client_secret = Settings.Client_Secret;
            string scope = Settings.Scope;
            try
            {
                // A value with more than three '!' characters is taken as encoded and decoded
                // first; a value with three or fewer is sent as stored.
                if (client_id.Count(t => t == '!') > 3) client_id = TK5Cryptography.DecodeString(client_id);
                if (client_secret.Count(t => t == '!') > 3) client_secret = TK5Cryptography.DecodeString(client_secret);
                if (scope.Count(t => t == '!') > 3) scope = TK5Cryptography.DecodeString(scope);

                Dictionary<string, string> request = new Dictionary<string, string>();
                request.Add("client_id", client_id);
                request.Add("client_secret", client_secret);
                request.Add("scope", scope);

                using (HttpClient client = new HttpClient())
                {
                    client.BaseAddress = new Uri(Settings.AuthUrl);
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                    HttpContent requestParams = new FormUrlEncodedContent(request);
                    // Token is relative to AuthUrl: a base ending in /auth/ gives .../auth/Token,
                    // but a base ending in /auth replaces that segment and gives .../Token.
                    HttpResponseMessage response = await client.PostAsync("Token", requestParams);
                    // A non-success status throws HttpRequestException, which the catch below
                    // turns into ClientOfflineException.
                    response.EnsureSuccessStatusCode();

                    // Returns the access_token field of the JSON answer.
                    return (string)Newtonsoft.Json.Linq.JObject.Parse(await response.Content.ReadAsStringAsync())["access_token"];
                }
            }
            catch (Exception ex)
            {
                // Clearing the login first makes the next Login call try again instead of trusting
                // the old flag.
                ResetLogin();
                Exception realExp = HandleException(ex);
                throw new CORE.Exceptions.ClientOfflineException("[Login] - " + realExp.Message, realExp);
            }
        }


        public static async Task<string> GetInfo(string authorizeToken)
        {
            string responseObj = string.Empty;

            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", authorizeToken);
                client.BaseAddress = new Uri(Common.Settings.AuthUrl);
                client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
                HttpResponseMessage response = await client.GetAsync("api/WebApi").ConfigureAwait(false);
                // A failed status is not thrown; the method then returns an empty string.
                if (response.IsSuccessStatusCode)
                {
                    responseObj = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                }
            }
            return responseObj;
        }

        public async Task<QueryResponse> QueryCommand(QueryRequest request)
        {
            var response = new QueryResponse();
            var q = request.ConvertToGraphQLRequest();

            // Transport failures propagate as exceptions; only errors reported inside the GraphQL
            // answer are collected in Errors.
            var result = await Api.SendQueryAsync<RalrorelDataObjects>(q);
            response.data = result.Data;
            // A null error list becomes an empty list, so IsError is false when the server reports
            // no errors.
            response.Errors = result.Errors?.Select(x => x.Message).ToList() ?? new List<string>();

            return response;
         
            
        }


        internal Exception HandleException(Exception ex)
        {
            Exception baseExp = ex.GetBaseException();
            while(baseExp.InnerException != null)
                baseExp = baseExp.GetBaseException();

            // Only a message beginning with "no connection could be made", in any letter case,
            // becomes CoreOfflineException; other base exceptions are returned unchanged.
            if (baseExp.Message.ToLower().StartsWith("no connection could be made"))
                 return new CoreOfflineException(baseExp.Message, baseExp);
            else
                return baseExp;

        }


        public string GetEmbeddedResourceText(string textID)
        {
            try
            {
                // GetCallingAssembly gives the assembly of the method that called this one, so the
                // resources are looked up there.
                System.Reflection.Assembly asm = System.Reflection.Assembly.GetCallingAssembly();

                string assemblyName = asm.FullName.Split(',')[0];
                string[] resources = asm.GetManifestResourceNames();

                string resourceName = assemblyName + "." + textID;

                // The first resource name containing "." plus textID wins, e.g. Query.graphql
                // matches Ralrorel.SyncSide.Request.Query.graphql. With no match, assemblyName
                // plus "." plus textID is tried.
                foreach (string res in resources)
                {
                    if (!res.Contains("." + textID)) continue;

                    resourceName = res;
                    break;
                }

                System.IO.Stream stream = asm.GetManifestResourceStream(resourceName);
                System.IO.StreamReader textStreamReader = new System.IO.StreamReader(stream);

                String query = textStreamReader.ReadToEnd();
                textStreamReader.Close();

                return query;
            }
            catch (Exception e)
            {
                // Any failure is rewrapped with the resource id and the full original exception
                // text. This includes a missing resource, whose null stream makes the StreamReader
                // constructor throw.
                throw new Exception(string.Format("Error Occured in <{0}.GetEmbeddedResourceText>  - trying to locate the resource ({2})  :::{1}"
                    , "App.Service", e.ToString(), textID));
            }
        }


        internal void SetArchiveJournalRecord(string journalRecordKey)
        {
            
        }

        internal void SetProcessingJournalRecord(string journalRecordKey)
        {
           
        }
    }
}
