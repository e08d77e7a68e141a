/*
 * Holds a GraphQL query text and its variables as read from the request JSON files, and converts
 * them to the client library's GraphQLRequest.
 */
using CORE.Exceptions;
using GraphQL;
using System;
using System.Collections.Generic; 
using System.Dynamic;
using System.Linq;


namespace Ralrorel.SyncSide.Models
{
    public class QueryRequest
    {
        public string Query { get; set; }
        public Dictionary<string, object> Variables { get; set; }

        public GraphQLRequest ConvertToGraphQLRequest()
        {
            var result = new GraphQLRequest();
            result.Query = Query;

            // Variables must not be null, and an empty dictionary leaves the request without
            // variables. Entries are copied into an ExpandoObject so they serialize as a JSON
            // object keyed by name.
            if (Variables.Count > 0)
            {
                var data = Variables.Aggregate( new ExpandoObject() as IDictionary<string, Object>, (a, p) => { a.Add(p.Key, p.Value); return(a); });

                result.Variables = data; 
            }

            return result;
        }
    }
}
