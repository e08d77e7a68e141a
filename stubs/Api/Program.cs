// Stand-in for the client's GraphQL API and its token service, for running the plug-in here:
// customers come from customers.json beside it, the accepted client from appsettings.json.
using System.Collections.Concurrent;
using System.Text.Json;
using GraphQL;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddGraphQL(b => b.AddAutoSchema<Query>().AddSystemTextJson());
var app = builder.Build();

app.UseGraphQL("/graphql");

// The tokens given out, each with the client it was given to.
var tokens = new ConcurrentDictionary<string, string>();

// A plain sign-in stand-in: a token for the client in its settings, 401 for anyone else.
app.MapPost("/Token", (HttpRequest request, IConfiguration config) =>
{
    var form = request.Form;
    if (form["client_id"] != config["Client:Id"] || form["client_secret"] != config["Client:Secret"])
        return Results.Unauthorized();
    var token = Guid.NewGuid().ToString("N");
    tokens[token] = form["client_id"]!;
    return Results.Json(new { access_token = token, token_type = "Bearer", expires_in = 600 });
});

// The info asked for after a login: the client that the bearer's token was given to, 401 for no
// such token.
app.MapGet("/api/WebApi", (HttpRequest request) =>
    tokens.TryGetValue(request.Headers.Authorization.ToString().Replace("Bearer ", ""), out var client)
        ? Results.Json(new { client }) : Results.Unauthorized());

app.Run();

public class Query
{
    static readonly string DataFile = Path.Combine(AppContext.BaseDirectory, "customers.json");

    /// <summary>The customers changed at or after dateTime; all of them without one.</summary>
    public static CustomerPage Customers(DateTime? dateTime)
    {
        var all = JsonSerializer.Deserialize<List<Customer>>(File.ReadAllText(DataFile), JsonSerializerOptions.Web)!;
        return new CustomerPage { Customers = all.Where(c => dateTime == null || c.Changed >= dateTime).ToList() };
    }
}

/// <summary>One page holds every match, so there is never a next one.</summary>
public class CustomerPage
{
    public List<Customer> Customers { get; set; } = new();
    public string? Cursor => null;
    public bool HasMore => false;
}

public class Customer
{
    public string? Name { get; set; }
    public string? Address { get; set; }
    public string? Address2 { get; set; }
    public string? City { get; set; }
    public string? State { get; set; }
    public string? Zip { get; set; }
    public string? Country { get; set; }
    public string? Contact { get; set; }
    public string? Phone { get; set; }
    public string? Fax { get; set; }
    public string? Email { get; set; }
    public string? CustomerType { get; set; }
    public string? IsActive { get; set; }
    public string? AccountName { get; set; }
    [Ignore]
    public DateTime Changed { get; set; }
}
