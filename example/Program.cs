// The start: does the host's part and no more. It loads the plug-in's synchronizer, sets it up,
// and runs its jobs against the API in Ralrorel.Settings.Json.
// Usage: Example [stamp]   (facilities changed since the stamp; none given: all of them)
using System.Data;
using CORE.RequestAndResponses;
using CORE.Support;
using CORE.Synchronizing;
using Ralrorel.SyncSide;

// The plug-in reads Request\... relative to the working directory, as in the host's folder.
Directory.SetCurrentDirectory(AppContext.BaseDirectory);

var synchronizer = new DataSynchronizer();
synchronizer.Setup(new ClientSynchronizerSetup { AppId = "Ralrorel", Settings = new SynchronizerSettings(), CoreConnection = new CoreConnectionV8() });
var access = synchronizer.DataAccess;

Console.WriteLine("Support address: " + synchronizer.SupportEmailAddress);
Console.WriteLine("Time zone: " + access.TimeZone.Id);
Print("Online check", access.IsOnline());
Print("Login check", new GraphQLDataAccess(Common.Settings.ApiUrl).IsOnline());

object stamp = args.Length > 0 ? args[0] : null;
try
{
    var table = access.GetUpdatesFor("Facility", "RalrorelKey", stamp, 0);
    Console.WriteLine($"Facilities changed since {stamp ?? "the start"}: {table.Rows.Count}");
    if (table.Rows.Count > 0) Console.WriteLine("  " + string.Join(" | ", table.Columns.Cast<DataColumn>()));
    foreach (DataRow row in table.Rows) Console.WriteLine("  " + string.Join(" | ", row.ItemArray));
}
catch (Exception ex)
{
    Console.WriteLine("Facility updates failed: " + ex.GetInnerException().Message);
}
Console.WriteLine("Next stamp: " + access.GetNextHotStamp());

// A failed check's message can hold a whole stack trace: its first line says what went wrong.
static void Print(string job, MessageResponse response) =>
    Console.WriteLine(job + ": " + (response.Succeeded ? "ok" : response.Message.Split('\n')[0]));
