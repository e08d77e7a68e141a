/*
 * Carries a query's data and its error messages; IsError is true only when the list holds at least
 * one message.
 */
using System.Collections.Generic;
using System.Linq;

namespace Ralrorel.SyncSide.Models
{
    public class QueryResponse
    {
        public RalrorelDataObjects data { get; set; }
        public List<string> Errors { get; set; } = new List<string>();
        public bool IsError => Errors != null && Errors.Any();

    }
}
