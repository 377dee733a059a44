// Plain stand-in for the game's web API, not the real server: users are kept in memory, questions are read
// from a JSON file (questions.json beside it, or the one given with --questions). Listens on
// http://127.0.0.1:3000 unless --urls says otherwise.
public static class QuizServer
{
    public static void Main(string[] args) => Start(args).WaitForShutdown();

    public static WebApplication Start(string[] args)
    {
        var app = WebApplication.Create(args);
        if (app.Configuration["urls"] == null) app.Urls.Add("http://127.0.0.1:3000");
        var questions = app.Configuration["questions"] ?? Path.Combine(AppContext.BaseDirectory, "questions.json");
        var users = new Dictionary<string, string>();
        app.MapPost("/api/usuario/register", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            lock (users)
                return users.TryAdd(form["email"], form["password"])
                    ? Results.Ok()
                    : Results.BadRequest(new { message = "El email ya esta registrado" });
        });
        app.MapPost("/api/usuario/login", async (HttpRequest request) =>
        {
            var form = await request.ReadFormAsync();
            lock (users)
                return users.TryGetValue(form["email"], out var password) && password == form["password"]
                    ? Results.Ok()
                    : Results.Json(new { reason = "Email o contraseña incorrectos" }, statusCode: 401);
        });
        app.MapGet("/api/videos/list", () => Results.Text(File.ReadAllText(questions), "application/json"));
        app.Start();
        return app;
    }
}
