// Stands in for the game's storage server (the one DatabaseStorageEngine posts to) and for the sign-in services
// that LoginAndVersionHandling calls. One process on 127.0.0.1 serves every host name, routed by path:
//   storage.example          POST /portalstorage/ph-tbdstorage.php  stores profiles and savegames for real (in memory,
//                            for the life of the process) after checking the MD5 signature with the engine's secret;
//   auth.emu.dk              GET  /mauth/                             Unilogin: always answers an invalid user;
//   learning-portal.example  POST /api/login, /api/unilogin          always 401; POST /api/class (game code) always 404.
// Start: dotnet run --project stubs/StorageServer [-- PORT]   (or env STUB_SERVER_PORT; default 8089).
using System.Security.Cryptography;
using System.Text;

const string secretKey = "YOUR_SECRET_KEY"; // the secret of DatabaseStorageEngine
string port = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("STUB_SERVER_PORT") ?? "8089";
var profiles = new Dictionary<string, Profile>();

var builder = WebApplication.CreateBuilder();
builder.Logging.ClearProviders();
var app = builder.Build();
app.Urls.Add("http://127.0.0.1:" + port);

app.MapPost("/portalstorage/ph-tbdstorage.php", async (HttpRequest request) => {
	var fields = await ReadFields(request);
	string reply;
	lock (profiles) reply = Execute(fields);
	Console.WriteLine(Field(fields, "command") + " \"" + Field(fields, "profile_name") + "\" -> " + reply.Split('\n')[^1].PadRight(40)[..40].TrimEnd());
	return Results.Text(reply, "text/plain");
});
app.MapGet("/mauth", () => Results.Text("{\"VALID\": 0}", "application/json"));
app.MapPost("/api/login", () => Results.Text("401 Unauthorized", "text/plain", null, 401));
app.MapPost("/api/unilogin", () => Results.Text("401 Unauthorized", "text/plain", null, 401));
app.MapPost("/api/class", () => Results.Text("404 Not Found", "text/plain", null, 404));
Console.WriteLine("Storage and sign-in stand-in listening on http://127.0.0.1:" + port);
app.Run();

// One storage command; the reply lines are those DatabaseStorageEngine's queries parse.
string Execute(List<KeyValuePair<string, string>> fields) {
	var signed = new StringBuilder();
	foreach (var f in fields) {
		if (f.Key != "productid" && f.Key != "hash") signed.Append(f.Key).Append(f.Value);
	}
	string hash = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(signed + secretKey))).ToLowerInvariant();
	if (hash != Field(fields, "hash")) return "ERROR\nInvalid signature";
	string name = Field(fields, "profile_name"), id = Field(fields, "savegame_id");
	profiles.TryGetValue(name, out Profile p);
	bool loggedIn = p != null && p.password == Field(fields, "profile_password");
	switch (Field(fields, "command")) {
		case "ProfileIsUnique": return Answer("ARRAY 1", p == null);
		case "CreateProfile":
			if (p != null) return Answer("BOOL", false);
			profiles[name] = new Profile { password = Field(fields, "profile_password"), email = Field(fields, "profile_email") };
			return Answer("BOOL", true);
		case "ProfileLogin": return Answer("ARRAY 1", loggedIn);
		case "RetrievePassword":
			string login = Field(fields, "login");
			var found = profiles.Where(kv => kv.Key == login || (kv.Value.email != "" && kv.Value.email == login)).ToList();
			foreach (var kv in found) Console.WriteLine("RetrievePassword: the login of \"" + kv.Key + "\" goes to \"" + kv.Value.email + "\"");
			return found.Count > 0 ? "BOOL\n1" : "BOOL\n0";
	}
	if (!loggedIn) return "BOOL\n0";
	switch (Field(fields, "command")) {
		case "UploadProfileData":
			p.email = Field(fields, "profile_email");
			p.data = Field(fields, "profile_data");
			return Answer("BOOL", true);
		case "GetProfileData": return List(new[] { p.data });
		case "GetSavegameNames": return List(p.savegames.Keys);
		case "GetSavegameInfos": return List(p.savegames.Values.Select(s => s.info));
		case "UploadSavegame":
			p.savegames[id] = new Savegame(Field(fields, "savegame_info"), Field(fields, "savegame_data"));
			return Answer("BOOL", true);
		case "GetSavegameData": return p.savegames.TryGetValue(id, out Savegame s) ? List(new[] { s.data }) : "BOOL\n1\nARRAY 0";
		case "DeleteSavegame": return Answer("BOOL", p.savegames.Remove(id));
	}
	return "ERROR\nUnknown command";
}

// "BOOL 1" (request accepted), then the answer's type line and 1 or 0.
static string Answer(string type, bool result) => "BOOL\n1\n" + type + "\n" + (result ? "1" : "0");

static string List(IEnumerable<string> lines) => "BOOL\n1\nARRAY 1" + string.Concat(lines.Select(l => "\n" + l));

static string Field(List<KeyValuePair<string, string>> fields, string key) => fields.FirstOrDefault(f => f.Key == key).Value ?? "";

// The posted fields in the order sent, which the signature depends on.
static async Task<List<KeyValuePair<string, string>>> ReadFields(HttpRequest request) {
	var fields = new List<KeyValuePair<string, string>>();
	string body = await new StreamReader(request.Body, Encoding.UTF8).ReadToEndAsync();
	foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
		int eq = pair.IndexOf('=');
		string key = eq < 0 ? pair : pair[..eq], value = eq < 0 ? "" : pair[(eq + 1)..];
		fields.Add(new(Uri.UnescapeDataString(key.Replace('+', ' ')), Uri.UnescapeDataString(value.Replace('+', ' '))));
	}
	return fields;
}

class Profile {
	public string password, email, data = "";
	public SortedDictionary<string, Savegame> savegames = new(StringComparer.Ordinal);
}

record Savegame(string info, string data);
