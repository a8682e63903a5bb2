// Stand-in for the back end the program talks to: the data API (/API/{Table} sync routes, token login,
// client detail, order-guide reset, loader/driver mapping), the sign-in (user-management) route
// UserLoginNEW, and the SMTP relay the e-mails go through. One process on 127.0.0.1: HTTPS on
// BELRATRO_SERVER_PORT (default 5443) with a self-signed certificate that is made once, kept in the data
// folder and trusted for the current user; SMTP with STARTTLS on BELRATRO_SMTP_PORT (default 2525).
// Tables are kept as one JSON file each in BELRATRO_SERVER_DATA (default ./server-data), seeded on first
// start from Seed/*.json; passwords come from Seed/users.json; mail goes to BELRATRO_MAIL_DIR as .eml.
using System.Buffers;
using System.Globalization;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using SmtpServer;
using SmtpServer.Authentication;
using SmtpServer.Protocol;
using SmtpServer.Storage;

namespace BackEnd
{
    public static class Program
    {
        static TableStore store;
        static Dictionary<string, string> tokens;
        static string tokenFile;
        static JsonObject users;
        static int port;

        public static async Task Main(string[] args)
        {
            port = int.Parse(Env("BELRATRO_SERVER_PORT", "5443"));
            int smtpPort = int.Parse(Env("BELRATRO_SMTP_PORT", "2525"));
            string dataDir = Path.GetFullPath(Env("BELRATRO_SERVER_DATA", "server-data"));
            string mailDir = Path.GetFullPath(Env("BELRATRO_MAIL_DIR", Path.Combine(dataDir, "mail")));
            string seedDir = Path.Combine(AppContext.BaseDirectory, "Seed");
            Directory.CreateDirectory(mailDir);

            X509Certificate2 cert = LoadOrMakeCertificate(Path.Combine(dataDir, "server.pfx"));
            users = (JsonObject)Parse(File.ReadAllText(Path.Combine(seedDir, "users.json")));
            store = new TableStore(Path.Combine(dataDir, "tables"), seedDir);
            tokenFile = Path.Combine(dataDir, "tokens.json");
            tokens = File.Exists(tokenFile)
                ? ((JsonObject)Parse(File.ReadAllText(tokenFile))).ToDictionary(p => p.Key, p => p.Value.ToString())
                : new Dictionary<string, string>();

            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.WebHost.ConfigureKestrel(k =>
            {
                k.Limits.MaxRequestBodySize = 200 * 1024 * 1024;
                k.Listen(IPAddress.Loopback, port, l => l.UseHttps(cert));
            });
            var app = builder.Build();
            // The sign-in host setting may end in '/', which gives "//Auth/..." paths; routing wants single slashes.
            app.Use((ctx, next) =>
            {
                ctx.Request.Path = new PathString(Regex.Replace(ctx.Request.Path.Value ?? "", "/{2,}", "/"));
                return next(ctx);
            });
            app.UseRouting();
            MapRoutes(app);

            var smtpUsers = users["Smtp"].AsArray().Select(u => (u["UserName"].ToString(), u["Password"].ToString())).ToList();
            var smtpOptions = new SmtpServerOptionsBuilder()
                .ServerName("localhost")
                .Endpoint(e => e.Endpoint(new IPEndPoint(IPAddress.Loopback, smtpPort)).IsSecure(false).Certificate(cert)
                    .AuthenticationRequired(true).AllowUnsecureAuthentication(false))
                .Build();
            var smtpServices = new SmtpServer.ComponentModel.ServiceProvider();
            smtpServices.Add(new EmlStore(mailDir));
            smtpServices.Add(new DelegatingUserAuthenticator((u, p) => smtpUsers.Contains((u, p))));
            var smtp = new SmtpServer.SmtpServer(smtpOptions, smtpServices);
            var smtpRun = smtp.StartAsync(app.Lifetime.ApplicationStopping);

            Console.WriteLine($"BackEnd: https://127.0.0.1:{port}  smtp 127.0.0.1:{smtpPort}  data {dataDir}  mail {mailDir}");
            await app.RunAsync();
            await smtpRun;
        }

        static string Env(string name, string fallback)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrWhiteSpace(v) ? fallback : v;
        }

        static JsonNode Parse(string text)
        {
            return JsonNode.Parse(text, new JsonNodeOptions { PropertyNameCaseInsensitive = true });
        }

        // The self-signed certificate for 127.0.0.1/localhost, made once and kept, and put in the current
        // user's root store so that a plain HttpClient or SmtpClient of this user accepts it. Each one has
        // its own subject, so the certificates of several data folders don't hide one another.
        static X509Certificate2 LoadOrMakeCertificate(string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            X509Certificate2 cert = File.Exists(path) ? X509CertificateLoader.LoadPkcs12FromFile(path, null, X509KeyStorageFlags.Exportable) : null;
            if (cert == null || cert.NotAfter < DateTime.Now.AddDays(7))
            {
                using RSA rsa = RSA.Create(2048);
                var request = new CertificateRequest("CN=BelraTro local back end " + Guid.NewGuid().ToString("N"), rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                var san = new SubjectAlternativeNameBuilder();
                san.AddIpAddress(IPAddress.Loopback);
                san.AddDnsName("localhost");
                request.CertificateExtensions.Add(san.Build());
                request.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, true));
                request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.KeyEncipherment, true));
                request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.1") }, false));
                using X509Certificate2 made = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(5));
                File.WriteAllBytes(path, made.Export(X509ContentType.Pfx));
                cert = X509CertificateLoader.LoadPkcs12FromFile(path, null, X509KeyStorageFlags.Exportable);
            }
            using var root = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            root.Open(OpenFlags.ReadWrite);
            if (root.Certificates.Find(X509FindType.FindByThumbprint, cert.Thumbprint, false).Count == 0)
            {
                root.Add(X509CertificateLoader.LoadCertificate(cert.RawData));
            }
            return cert;
        }

        static void MapRoutes(WebApplication app)
        {
            // Token login. A flat JSON object of strings; a wrong password gets 401.
            app.MapPost("/api/Authenticate/login", async ctx =>
            {
                JsonObject body = await ReadObject(ctx);
                string name = Str(body, "userName");
                if (!PasswordOk(name, Str(body, "password")))
                {
                    await Send(ctx, 401, "{\"Message\":\"Invalid user name or password\"}");
                    return;
                }
                string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(24));
                lock (tokens)
                {
                    tokens[token] = name;
                    File.WriteAllText(tokenFile, new JsonObject(tokens.Select(t => KeyValuePair.Create(t.Key, (JsonNode)t.Value))).ToJsonString());
                }
                await Send(ctx, 200, new JsonObject { ["token"] = token }.ToJsonString());
            });

            // The sign-in service's login (form fields UserName, Password, RequestedProgramId, ...).
            app.MapPost("/Auth/WebServices/AuthLogin.asmx/UserLoginNEW", async ctx =>
            {
                Dictionary<string, string> form = ReadForm(await new StreamReader(ctx.Request.Body).ReadToEndAsync());
                string name = form.GetValueOrDefault("UserName", "");
                if (!PasswordOk(name, form.GetValueOrDefault("Password", "")))
                {
                    await Send(ctx, 401, "{\"Message\":\"Invalid user name or password\"}");
                    return;
                }
                await Send(ctx, 200, SignInReply(name, form.GetValueOrDefault("RequestedProgramId", "")).ToJsonString());
            });

            // The company record used as the invoice header.
            app.MapGet("/API/ClientDetail/GetClientDetail", Authed((ctx, user) =>
                Send(ctx, 200, store.Query("ClientDetail", null, null).ToJsonString())));

            // Rebuild the rep's order guide from the items sold to the rep's customers in the date range.
            app.MapPost("/API/OrderGuideItem/ResetOrderGuide", Authed(async (ctx, user) =>
            {
                JsonObject body = await ReadObject(ctx);
                DateTime from = ParseDay(Str(body, "fromDate")) ?? DateTime.MinValue;
                DateTime to = ParseDay(Str(body, "uptodate")) ?? DateTime.MaxValue.Date;
                await Send(ctx, 200, store.ResetOrderGuide(Str(body, "salesRepid"), from, to, user).ToJsonString());
            }));

            // Map a driver to a loader: 201 when the driver was free, 200 when another loader holds it.
            app.MapPost("/API/LoaderDriverMap", Authed(async (ctx, user) =>
            {
                (bool created, JsonNode row) = store.MapDriver(await ReadObject(ctx), user);
                await Send(ctx, created ? 201 : 200, row.ToJsonString());
            }));

            // Release the loader's driver (the map row is marked deleted).
            app.MapPost("/API/LoaderDriverMap/ReleaseDriver", Authed(async (ctx, user) =>
                await Send(ctx, 200, store.ReleaseDriver(await ReadObject(ctx), user).ToJsonString())));

            // Rows changed since If-Modified-Since, or all rows when the header is absent.
            app.MapGet("/API/{table}", Authed((ctx, user) =>
            {
                string table = (string)ctx.Request.RouteValues["table"];
                string ims = ctx.Request.Headers.IfModifiedSince.ToString();
                DateTime? since = string.IsNullOrWhiteSpace(ims) ? null : ParseHttpDate(ims)?.AddSeconds(-2);
                // Echo suppression: on incremental reads a user's own Customer writes are left out.
                string notBy = !string.IsNullOrWhiteSpace(ims) && table.Equals("Customer", StringComparison.OrdinalIgnoreCase) ? user : null;
                return Send(ctx, 200, store.Query(table, since, notBy).ToJsonString());
            }));

            // Every row of the table (full reset).
            app.MapGet("/API/{table}/GetAllItems", Authed((ctx, user) =>
                Send(ctx, 200, store.Query((string)ctx.Request.RouteValues["table"], null, null).ToJsonString())));

            // Upsert every row of the body; answer the accepted IDs.
            app.MapPut("/API/{table}/{id}/bulkUpdate", Authed(async (ctx, user) =>
            {
                JsonNode body = Parse(await new StreamReader(ctx.Request.Body).ReadToEndAsync());
                JsonArray rows = body as JsonArray ?? new JsonArray(body.DeepClone());
                await Send(ctx, 200, store.Put((string)ctx.Request.RouteValues["table"], rows.OfType<JsonObject>(), user).ToJsonString());
            }));
        }

        // Data routes need a token from the token login; a missing or unknown one gets 401.
        static RequestDelegate Authed(Func<HttpContext, string, Task> handler)
        {
            return ctx =>
            {
                string user = User(ctx);
                return user == null ? Unauthorized(ctx) : handler(ctx, user);
            };
        }

        static bool PasswordOk(string name, string password)
        {
            return !string.IsNullOrEmpty(name) && users["Users"].AsArray()
                .Any(u => u["UserName"].ToString() == name && u["Password"].ToString() == password);
        }

        // The keys SetUserProramData reads, all as strings; ServerName points the data API at this process.
        static JsonObject SignInReply(string name, string requestedProgramId)
        {
            JsonObject user = store.Find("User", r => Str(r, "UserName") == name) ?? new JsonObject();
            JsonObject client = store.Find("Client", r => true) ?? new JsonObject();
            string programId = !string.IsNullOrWhiteSpace(requestedProgramId) ? requestedProgramId
                : new Guid(MD5.HashData(Encoding.UTF8.GetBytes("program:" + name))).ToString().ToUpper();
            return new JsonObject
            {
                ["ServerName"] = "127.0.0.1:" + port,
                ["UserName"] = name,
                ["Display_Name"] = (Str(user, "FirstName") + " " + Str(user, "LastName")).Trim(),
                ["Company_Name"] = Str(client, "Name"),
                ["AccType"] = "1",
                ["Subscription_Plan"] = "1",
                ["Email"] = Str(user, "Email"),
                ["ClientID"] = Str(user, "UMClientID"),
                ["AddPermission"] = "1",
                ["EditPermission"] = "1",
                ["TeamMemberID"] = Str(user, "TMID"),
                ["UpdateFrequency"] = Str(user, "UpdateFrequency"),
                ["ConnectionString"] = "",
                ["LastLoginActivity"] = DateTime.UtcNow.ToString("u"),
                ["IsClient"] = "0",
                ["IsTeamMember"] = "1",
                ["ProgramId"] = programId,
                ["IsProgramIdMatched"] = "0",
            };
        }

        static string User(HttpContext ctx)
        {
            string auth = ctx.Request.Headers.Authorization.ToString();
            if (!auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            lock (tokens)
            {
                return tokens.GetValueOrDefault(auth.Substring(7).Trim());
            }
        }

        static Task Unauthorized(HttpContext ctx)
        {
            return Send(ctx, 401, "{\"Message\":\"Authorization has been denied for this request.\"}");
        }

        // Every reply is written whole with its Content-Length (the client's readers fail on chunked replies).
        static Task Send(HttpContext ctx, int status, string body)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength = bytes.Length;
            return ctx.Response.Body.WriteAsync(bytes, 0, bytes.Length);
        }

        // The body is read as JSON whatever the Content-Type says; a form body is taken as well.
        static async Task<JsonObject> ReadObject(HttpContext ctx)
        {
            string text = await new StreamReader(ctx.Request.Body).ReadToEndAsync();
            try
            {
                return Parse(text) as JsonObject ?? new JsonObject();
            }
            catch (System.Text.Json.JsonException)
            {
                var o = new JsonObject(new JsonNodeOptions { PropertyNameCaseInsensitive = true });
                foreach (var kv in ReadForm(text))
                {
                    o[kv.Key] = kv.Value;
                }
                return o;
            }
        }

        // Form fields are URL-decoded; a field named twice keeps the first.
        static Dictionary<string, string> ReadForm(string text)
        {
            var form = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                form.TryAdd(key, eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1)));
            }
            return form;
        }

        public static string Str(JsonObject o, string key)
        {
            var p = o.FirstOrDefault(x => x.Key.Equals(key, StringComparison.OrdinalIgnoreCase));
            return p.Value == null ? "" : p.Value.ToString();
        }

        static DateTime? ParseHttpDate(string text)
        {
            string[] formats = { "r", "dddd, dd-MMM-yy HH:mm:ss 'GMT'", "ddd MMM d HH:mm:ss yyyy", "ddd, dd MMM yyyy HH:mm:ss zzz" };
            var styles = DateTimeStyles.AssumeUniversal | DateTimeStyles.AllowWhiteSpaces;
            if (DateTimeOffset.TryParseExact(text.Trim(), formats, CultureInfo.InvariantCulture, styles, out var d)
                || DateTimeOffset.TryParse(text, CultureInfo.InvariantCulture, styles, out d)
                || DateTimeOffset.TryParse(text, CultureInfo.CurrentCulture, styles, out d))
            {
                return d.UtcDateTime;
            }
            return null;
        }

        public static DateTime? ParseDay(string text)
        {
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.RoundtripKind, out var d) ? d.Date : null;
        }
    }

    // One table: rows by ID with the server's own modified stamp and the user who last wrote them.
    sealed class Rec
    {
        public JsonObject Row;
        public DateTime Stamp;
        public string By;
    }

    // Generic table store: one JSON file per table, rows kept as they were put (less the client's own keys).
    sealed class TableStore
    {
        readonly string dir;
        readonly Dictionary<string, Dictionary<string, Rec>> tables = new(StringComparer.OrdinalIgnoreCase);
        static readonly string[] ClientKeys = { "Children", "IsPut" };

        public TableStore(string dir, string seedDir)
        {
            this.dir = dir;
            DateTime now = DateTime.UtcNow;
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
                foreach (string file in Directory.GetFiles(seedDir, "*.json").Where(f => Path.GetFileName(f) != "users.json"))
                {
                    string table = Path.GetFileNameWithoutExtension(file);
                    string text = Regex.Replace(File.ReadAllText(file), "\"@(now|day[+-]\\d+)\"", m => "\"" + SeedDate(m.Groups[1].Value) + "\"");
                    foreach (JsonObject row in JsonNode.Parse(text).AsArray().OfType<JsonObject>())
                    {
                        Upsert(table, row, "seed", now);
                    }
                    Save(table);
                }
            }
            foreach (string file in Directory.GetFiles(dir, "*.json"))
            {
                var rows = Table(Path.GetFileNameWithoutExtension(file));
                foreach (JsonObject r in JsonNode.Parse(File.ReadAllText(file)).AsArray().OfType<JsonObject>())
                {
                    var rec = new Rec { Row = (JsonObject)r["Row"].DeepClone(), Stamp = r["Stamp"].GetValue<DateTime>(), By = r["By"].ToString() };
                    rows[Program.Str(rec.Row, "ID")] = rec;
                }
            }
        }

        // "@now" is the seeding time, "@day+N" noon of the day N days from the seeding day (local time).
        static string SeedDate(string token)
        {
            DateTime d = token == "now" ? DateTime.UtcNow : DateTime.Today.AddDays(int.Parse(token.Substring(3))).AddHours(12);
            return d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        }

        Dictionary<string, Rec> Table(string name)
        {
            if (!tables.TryGetValue(name, out var t))
            {
                t = new Dictionary<string, Rec>(StringComparer.OrdinalIgnoreCase);
                tables[name] = t;
            }
            return t;
        }

        string Upsert(string table, JsonObject row, string by, DateTime stamp)
        {
            string id = Program.Str(row, "ID");
            if (string.IsNullOrEmpty(id))
            {
                return null;
            }
            var copy = (JsonObject)row.DeepClone();
            foreach (string key in copy.Select(p => p.Key).Where(k => k.StartsWith("m_") || ClientKeys.Contains(k)).ToList())
            {
                copy.Remove(key);
            }
            SetField(copy, "SyncPending", 0);
            Table(table)[id] = new Rec { Row = copy, Stamp = stamp, By = by };
            return id;
        }

        static void SetField(JsonObject row, string key, JsonNode value)
        {
            string existing = row.Select(p => p.Key).FirstOrDefault(k => k.Equals(key, StringComparison.OrdinalIgnoreCase));
            row[existing ?? key] = value;
        }

        void Save(string table)
        {
            var all = new JsonArray();
            foreach (Rec r in Table(table).Values)
            {
                all.Add(new JsonObject { ["Stamp"] = r.Stamp, ["By"] = r.By, ["Row"] = r.Row.DeepClone() });
            }
            string path = Path.Combine(dir, table.ToLowerInvariant() + ".json");
            File.WriteAllText(path + ".tmp", all.ToJsonString());
            File.Move(path + ".tmp", path, true);
        }

        // Rows as served: SyncPending 0 and no null values (a null number or bool breaks the client's parse).
        static JsonObject Served(Rec r)
        {
            var o = new JsonObject();
            foreach (var p in r.Row.Where(p => p.Value != null))
            {
                o[p.Key] = p.Value.DeepClone();
            }
            SetField(o, "SyncPending", 0);
            return o;
        }

        public JsonArray Query(string table, DateTime? since, string notBy)
        {
            lock (this)
            {
                var result = new JsonArray();
                foreach (Rec r in Table(table).Values.Where(r => (since == null || r.Stamp >= since) && (notBy == null || r.By != notBy)))
                {
                    result.Add(Served(r));
                }
                // The sync status says how current the tables read after it are: as of this read.
                if (table.Equals("Radius360SyncStatus", StringComparison.OrdinalIgnoreCase))
                {
                    string now = DateTime.UtcNow.ToString("u");
                    foreach (JsonObject row in result.OfType<JsonObject>())
                    {
                        row["LastModified"] = now;
                        row["LastRun"] = now;
                    }
                }
                return result;
            }
        }

        public JsonObject Find(string table, Func<JsonObject, bool> match)
        {
            lock (this)
            {
                return Table(table).Values.Select(r => r.Row).FirstOrDefault(match);
            }
        }

        public JsonArray Put(string table, IEnumerable<JsonObject> rows, string user)
        {
            lock (this)
            {
                var ids = new JsonArray();
                DateTime now = DateTime.UtcNow;
                foreach (JsonObject row in rows)
                {
                    string id = Upsert(table, row, user, now);
                    if (id != null)
                    {
                        ids.Add(id);
                    }
                }
                Save(table);
                return ids;
            }
        }

        static bool Live(JsonObject row)
        {
            return Program.Str(row, "IsDeleted") != "1";
        }

        // Marks a stored row changed now by the server (soft delete and order-guide rebuild go through here).
        void Touch(Rec r, string user, DateTime now)
        {
            SetField(r.Row, "TimeModified", now.ToString("u"));
            r.Stamp = now;
            r.By = user;
        }

        public JsonArray ResetOrderGuide(string salesRepId, DateTime from, DateTime to, string user)
        {
            lock (this)
            {
                DateTime now = DateTime.UtcNow;
                var relations = Table("SalesRepCustomerRelation").Values.Select(r => r.Row)
                    .Where(r => Live(r) && Program.Str(r, "SalesRepId").Equals(salesRepId, StringComparison.OrdinalIgnoreCase)).ToList();
                var relationIds = relations.Select(r => Program.Str(r, "ID")).ToHashSet(StringComparer.OrdinalIgnoreCase);
                foreach (Rec old in Table("OrderGuideItem").Values.Where(r => Live(r.Row) && relationIds.Contains(Program.Str(r.Row, "SalesRepCustomerRelationId"))))
                {
                    SetField(old.Row, "IsDeleted", 1);
                    SetField(old.Row, "IsActive", 0);
                    Touch(old, user, now);
                }
                var orders = Table("SalesOrder").Values.Select(r => r.Row).Where(r => Live(r))
                    .Where(r => Program.ParseDay(Program.Str(r, "Date")) is DateTime d && d >= from && d <= to)
                    .ToDictionary(r => Program.Str(r, "ID"), r => Program.Str(r, "CustomerId"), StringComparer.OrdinalIgnoreCase);
                var lines = Table("SalesOrderLineItem").Values.Select(r => r.Row)
                    .Where(r => Live(r) && orders.ContainsKey(Program.Str(r, "SalesOrderId"))).ToList();
                var made = new JsonArray();
                foreach (JsonObject relation in relations)
                {
                    string customer = Program.Str(relation, "CustomerId");
                    var sold = lines.Where(l => orders[Program.Str(l, "SalesOrderId")].Equals(customer, StringComparison.OrdinalIgnoreCase))
                        .Select(l => (Item: Program.Str(l, "ItemId"), Uom: Program.Str(l, "UnitOfMeasureId"))).Distinct();
                    foreach (var (item, uom) in sold)
                    {
                        var row = new JsonObject
                        {
                            ["ID"] = Guid.NewGuid().ToString().ToUpper(),
                            ["SalesRepCustomerRelationId"] = Program.Str(relation, "ID"),
                            ["ItemId"] = item,
                            ["UnitOfMeasureId"] = uom,
                            ["Identifier"] = "",
                            ["IsActive"] = 1,
                            ["IsDeleted"] = 0,
                            ["TimeCreated"] = now.ToString("u"),
                            ["TimeModified"] = now.ToString("u"),
                        };
                        Upsert("OrderGuideItem", row, user, now);
                        made.Add(Served(Table("OrderGuideItem")[Program.Str(row, "ID")]));
                    }
                }
                Save("OrderGuideItem");
                return made;
            }
        }

        public (bool, JsonNode) MapDriver(JsonObject body, string user)
        {
            lock (this)
            {
                string driver = Program.Str(body, "DriverID");
                string loader = Program.Str(body, "LoaderID");
                Rec taken = Table("LoaderDriverMap").Values.FirstOrDefault(r => Live(r.Row)
                    && Program.Str(r.Row, "DriverID").Equals(driver, StringComparison.OrdinalIgnoreCase)
                    && !Program.Str(r.Row, "LoaderID").Equals(loader, StringComparison.OrdinalIgnoreCase));
                if (taken != null)
                {
                    return (false, Served(taken));
                }
                DateTime now = DateTime.UtcNow;
                var row = (JsonObject)body.DeepClone();
                SetField(row, "IsDeleted", 0);
                SetField(row, "TimeCreated", now.ToString("u"));
                SetField(row, "TimeModified", now.ToString("u"));
                string id = Upsert("LoaderDriverMap", row, user, now);
                Save("LoaderDriverMap");
                return (true, id == null ? row : Served(Table("LoaderDriverMap")[id]));
            }
        }

        public JsonArray ReleaseDriver(JsonObject body, string user)
        {
            lock (this)
            {
                DateTime now = DateTime.UtcNow;
                string id = Program.Str(body, "ID");
                string driver = Program.Str(body, "DriverID");
                string loader = Program.Str(body, "LoaderID");
                var released = new JsonArray();
                foreach (Rec r in Table("LoaderDriverMap").Values.Where(r => Live(r.Row)
                    && (Program.Str(r.Row, "ID").Equals(id, StringComparison.OrdinalIgnoreCase)
                        || (Program.Str(r.Row, "DriverID").Equals(driver, StringComparison.OrdinalIgnoreCase)
                            && Program.Str(r.Row, "LoaderID").Equals(loader, StringComparison.OrdinalIgnoreCase)))))
                {
                    SetField(r.Row, "IsDeleted", 1);
                    Touch(r, user, now);
                    released.Add(Served(r));
                }
                Save("LoaderDriverMap");
                return released;
            }
        }
    }

    // Keeps each message the SMTP server accepts as an .eml file.
    sealed class EmlStore : IMessageStore
    {
        readonly string dir;

        public EmlStore(string dir)
        {
            this.dir = dir;
        }

        public async Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction, ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
        {
            string path = Path.Combine(dir, DateTime.UtcNow.ToString("yyyyMMdd-HHmmss-fff") + "-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".eml");
            await using (FileStream file = File.Create(path))
            {
                foreach (ReadOnlyMemory<byte> segment in buffer)
                {
                    await file.WriteAsync(segment, cancellationToken);
                }
            }
            return SmtpResponse.Ok;
        }
    }
}
