using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using CORE.Exceptions;
using CORE.Synchronizing;
using Ralrorel.SyncSide;
using Ralrorel.SyncSide.Models;
using Xunit;

namespace Ralrorel.SyncSide.Tests
{
    /// <summary>
    /// Runs the plug-in as the host joins it, against the API stand-in (stubs/Api/serve) that
    /// the settings file points at. One class, so the tests that change the shared settings run
    /// one at a time.
    /// </summary>
    public class SyncSideTests
    {
        readonly DataSynchronizer _synchronizer = new DataSynchronizer();

        public SyncSideTests()
        {
            // Relative paths, such as the one FacilityRequest loads, then resolve against the test
            // output folder wherever the runner was started.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            // No CoreConnection is given here; Setup_HandsTheHostValuesOnAndServesTheSettings
            // checks that the AppId reaches Common.ClientId.
            _synchronizer.Setup(new ClientSynchronizerSetup { AppId = "TestClient", Settings = new SynchronizerSettings() });
        }

        /// <summary>
        /// A new access object on each call, so a token kept by one instance is not reused by the
        /// next check.
        /// </summary>
        static GraphQLDataAccess NewDataAccess() => new GraphQLDataAccess(Common.Settings.ApiUrl);

        static QueryRequest FacilityRequest() => CORE.FileStorage.LoadFromFile<QueryRequest>(@"Request\GetUpdatesFor_Facility.json");

        /// <summary>
        /// The finally block restores the shared secret even when an assertion inside the action
        /// throws, so later tests sign in with the real one.
        /// </summary>
        static void WithSecret(string secret, Action action)
        {
            var kept = Common.Settings.Client_Secret;
            Common.Settings.Client_Secret = secret;
            try { action(); }
            finally { Common.Settings.Client_Secret = kept; }
        }

        [Fact]
        public void Setup_HandsTheHostValuesOnAndServesTheSettings()
        {
            Assert.Equal("TestClient", Common.ClientId);
            Assert.Equal("support@ralrorel.example", _synchronizer.SupportEmailAddress);
            Assert.IsType<ClientAccess>(_synchronizer.DataAccess);
        }

        [Fact]
        public void SaveSettings_WritesTheFileThatLoadSettingsReads()
        {
            var kept = Common.Settings.SupportEmailAddress;
            try
            {
                Common.Settings.SupportEmailAddress = "saved@ralrorel.example";
                Common.SaveSettings();
                // The file is read back from the base directory, the folder the constructor made
                // current.
                var file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Ralrorel.Settings.Json");
                Assert.Equal("saved@ralrorel.example", CORE.FileStorage.LoadFromFile<AppSettings>(file).SupportEmailAddress);
            }
            finally
            {
                Common.Settings.SupportEmailAddress = kept;
                // Saving again after the restore puts the original value back on disk for later
                // tests.
                Common.SaveSettings();
            }
        }

        [Fact]
        public void IsOnline_SucceedsWhenTheApiAnswers()
        {
            Assert.True(_synchronizer.DataAccess.IsOnline().Succeeded);
        }

        [Fact]
        public void GetUpdatesFor_GivesARowPerCustomerChangedSinceTheStamp()
        {
            var since = _synchronizer.DataAccess.GetUpdatesFor("Facility", "RalrorelKey", new DateTime(2026, 3, 1), 0);
            Assert.Equal(new[] { "Lakeview Hospital", "Prairie Family Practice" }, since.Rows.Cast<DataRow>().Select(r => r["Name"]));
            Assert.Equal("Austin", since.Rows[0]["City"]);

            Assert.Equal(3, _synchronizer.DataAccess.GetUpdatesFor("Facility", "RalrorelKey", null, 0).Rows.Count);
        }

        [Fact]
        public async Task Login_SucceedsWithTheClientInTheSettings()
        {
            Assert.True(NewDataAccess().IsOnline().Succeeded);

            // The info asked for after a login comes from the token service, for the bearer of its
            // access token.
            var form = new FormUrlEncodedContent(new Dictionary<string, string> { { "client_id", Common.Settings.Client_Id }, { "client_secret", Common.Settings.Client_Secret } });
            using (var http = new HttpClient())
            {
                // The URL is AuthUrl joined straight to "Token", so AuthUrl must end with a slash.
                var answer = await (await http.PostAsync(Common.Settings.AuthUrl + "Token", form)).Content.ReadAsStringAsync();
                var token = (string)Newtonsoft.Json.Linq.JObject.Parse(answer)["access_token"];
                Assert.Contains(Common.Settings.Client_Id, await GraphQLDataAccess.GetInfo(token));
            }
        }

        [Fact]
        public async Task QueryCommand_GivesTheData()
        {
            var response = await NewDataAccess().QueryCommand(FacilityRequest());
            Assert.False(response.IsError);
            Assert.Equal(3, response.data.Customers.Customers.Count);
        }

        [Fact]
        public void GetEmbeddedResourceText_ReadsTheCallersResource()
        {
            Assert.Equal("Hello from the test assembly.\n", NewDataAccess().GetEmbeddedResourceText("Greeting.txt"));
        }

        [Fact]
        public void Login_FailsOnAWrongOrEncodedCredential()
        {
            WithSecret("wrong-secret", () =>
            {
                // The token service answers 401 to the wrong secret. Login must surface this as
                // ClientOfflineException with the "[Login] - " prefix, while IsOnline reports the
                // same failure in its response instead of throwing.
                var ex = Assert.Throws<ClientOfflineException>(() => NewDataAccess().Login());
                Assert.StartsWith("[Login] - ", ex.Message);
                Assert.False(NewDataAccess().IsOnline().Succeeded);
            });
            // A secret of this shape counts as encoded; that failure too must reach the caller as
            // ClientOfflineException.
            WithSecret("a!b!c!d!e", () => Assert.Throws<ClientOfflineException>(() => NewDataAccess().Login()));
        }

        [Fact]
        public void Login_IsReusedWithinTenMinutes()
        {
            var dataAccess = NewDataAccess();
            dataAccess.Login();
            // No exception is the pass condition: the second Login keeps the token from the first
            // and never sends the wrong secret.
            WithSecret("wrong-secret", () => dataAccess.Login());
        }

        [Fact]
        public async Task Queries_GiveAnEmptyTableAfterEveryChangeAndCarryTheApisErrors()
        {
            // This stamp is later than every customer's Changed date, so the result is an empty
            // table, not an error.
            Assert.Equal(0, _synchronizer.DataAccess.GetUpdatesFor("Facility", "RalrorelKey", new DateTime(2026, 12, 1), 0).Rows.Count);

            var request = FacilityRequest();
            request.Query = "query { customers { unknownField } }";
            var response = await NewDataAccess().QueryCommand(request);
            Assert.True(response.IsError);
            Assert.Contains("unknownField", response.Errors.Single());
        }

        [Fact]
        public void Extensions_ConvertAndUnwrap()
        {
            // Lower case is accepted, and codes the conversion does not know, such as "X9", come
            // back unchanged.
            Assert.Equal("Male", "GAWECA".ConvertSLSexToGender());
            Assert.Equal("Female", "f".ConvertSLSexToGender());
            Assert.Equal("X9", "X9".ConvertSLSexToGender());

            // Null and a padded "[]" both give an empty string; other text is trimmed.
            Assert.Equal("", ((object)null).ToStringFromObject());
            Assert.Equal("", " [] ".ToStringFromObject());
            Assert.Equal("abc", "  abc ".ToStringFromObject());

            var innermost = new InvalidOperationException("C");
            // GetInnerException follows the InnerException chain to its end and returns that same
            // object.
            Assert.Same(innermost, new Exception("A", new Exception("B", innermost)).GetInnerException());
        }
    }
}
