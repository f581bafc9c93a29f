// Stand-in backend: the real backend is a server that cannot be had, so this small ASP.NET Core
// app answers the GraphQL that the client sends, from in-memory state.
using Backend;
using GraphQL;
using GraphQL.Conversion;
using GraphQL.Execution;
using GraphQL.SystemTextJson;
using GraphQL.Types;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.FileProviders;
using System.Text.Json;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddSingleton<Store>();
builder.Services.AddSingleton<Prices>();
builder.Services.AddSingleton<Query>();
builder.Services.AddSingleton<Mutation>();
builder.Services.AddCors(options => options.AddDefaultPolicy(policy =>
    policy.WithOrigins(builder.Configuration["ClientUri"]).AllowAnyHeader().AllowAnyMethod()));

var app = builder.Build();
app.UseCors();

// The press server (blog and manual) is a host that cannot be had: its files are served from the
// "press" folder of the project, or of the output folder when the content root has none.
var pressFolder = new[] { Path.Combine(app.Environment.ContentRootPath, "press"), Path.Combine(AppContext.BaseDirectory, "press") }
    .First(Directory.Exists);
var pressContentTypes = new FileExtensionContentTypeProvider();
pressContentTypes.Mappings[".md"] = "text/plain; charset=utf-8";
pressContentTypes.Mappings[".json"] = "application/json; charset=utf-8";
app.UseStaticFiles(new StaticFileOptions
{
    FileProvider = new PhysicalFileProvider(pressFolder),
    RequestPath = "/press",
    ContentTypeProvider = pressContentTypes
});

var schema = Schema.For(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.graphql")), schemaBuilder =>
{
    schemaBuilder.ServiceProvider = app.Services;
    schemaBuilder.Types.Include<Query>();
    schemaBuilder.Types.Include<Mutation>();
    schemaBuilder.Types.For("Role").Type = typeof(Role);
    schemaBuilder.Types.For("SubscriptionLimit").Type = typeof(SubscriptionLimit);
    schemaBuilder.Types.For("PaymentSystem").Type = typeof(PaymentSystem);
    schemaBuilder.Types.For("Currency").Type = typeof(Currency);
    schemaBuilder.Types.For("CalsaLiaBalanceTransactionType").Type = typeof(CalsaLiaBalanceTransactionType);
    // The PromoCodeStatus union has no resolver of its own: each member type says which objects
    // it is of, and the union takes the member whose IsTypeOf accepts the returned object.
    schemaBuilder.Types.For("AcceptedPromoCodeStatus").IsTypeOfFunc = value => value is AcceptedPromoCodeStatus;
    schemaBuilder.Types.For("DeclinedPromoCodeStatus").IsTypeOfFunc = value => value is DeclinedPromoCodeStatus;
});
// Field names are the client's, as written: root queries in camel case, mutations in Pascal case.
schema.NameConverter = DefaultNameConverter.Instance;

var executer = new DocumentExecuter();
var serializer = new GraphQLSerializer(new ErrorInfoProvider(options => options.ExposeData = true));

app.MapPost("/graphql", async (HttpContext http) =>
{
    var body = await JsonSerializer.DeserializeAsync<JsonElement>(http.Request.Body);
    var authorization = http.Request.Headers.Authorization.ToString();
    var result = await executer.ExecuteAsync(options =>
    {
        options.Schema = schema;
        options.Query = body.GetProperty("query").GetString();
        options.RequestServices = http.RequestServices;
        options.UserContext = new Dictionary<string, object>
        {
            ["token"] = authorization.StartsWith("Bearer ") ? authorization["Bearer ".Length..] : null
        };
    });

    http.Response.ContentType = "application/json";
    await serializer.WriteAsync(http.Response.Body, result);
});

app.Run();

public partial class Program
{
}
