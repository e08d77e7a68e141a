// Replacement for GraphQL.Client, GraphQL.Client.Serializer.Newtonsoft and GraphQL.Primitives,
// which the package registry does not serve: only what the plug-in calls.
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using GraphQL.Client.Serializer.Newtonsoft;
using Newtonsoft.Json;

namespace GraphQL
{
    public class GraphQLRequest
    {
        public string Query { get; set; }
        public object Variables { get; set; }
    }

    public class GraphQLError
    {
        public string Message { get; set; }
    }

    public class GraphQLResponse<T>
    {
        public T Data { get; set; }
        public GraphQLError[] Errors { get; set; }
    }
}

namespace GraphQL.Client.Serializer.Newtonsoft
{
    public class NewtonsoftJsonSerializer
    {
        public string Serialize(GraphQLRequest request) =>
            JsonConvert.SerializeObject(new { query = request.Query, variables = request.Variables });

        public GraphQLResponse<T> Deserialize<T>(string body) => JsonConvert.DeserializeObject<GraphQLResponse<T>>(body);
    }
}

namespace GraphQL.Client.Http
{
    public class GraphQLHttpClient
    {
        static readonly HttpClient Http = new HttpClient();
        readonly string _url;
        readonly NewtonsoftJsonSerializer _serializer;

        public GraphQLHttpClient(string url, NewtonsoftJsonSerializer serializer)
        {
            _url = url;
            _serializer = serializer;
        }

        /// <summary>
        /// GraphQL errors come back in Errors whatever the HTTP status; a failed connection or a
        /// body that is not a GraphQL answer throws.
        /// </summary>
        public async Task<GraphQLResponse<T>> SendQueryAsync<T>(GraphQLRequest request)
        {
            var content = new StringContent(_serializer.Serialize(request), Encoding.UTF8, "application/json");
            using (var response = await Http.PostAsync(_url, content).ConfigureAwait(false))
            {
                var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                var result = _serializer.Deserialize<T>(body);
                if (result == null || (result.Data == null && result.Errors == null))
                    throw new HttpRequestException($"{_url} gave no GraphQL answer (HTTP {(int)response.StatusCode}).");
                return result;
            }
        }
    }
}
