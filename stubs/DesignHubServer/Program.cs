// Stand-in for the DesignHub web service behind IUrl.root: a small ASP.NET Core service that answers the program's
// index.php?controller=..&action=.. requests (catalogue, orders, favourites, render images) from the JSON files under
// data/, keeps orders as one JSON file each in DESIGNHUB_ORDERS (default <temp>/designhub-orders), and serves goods
// images (/img/<id>.png) and encrypted model bundles (/bundles/<id>.bin).
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http.Features;

var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
if (string.IsNullOrEmpty(builder.Configuration["urls"]))
{
    builder.WebHost.UseUrls("http://127.0.0.1:5080");
}
builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.WebHost.ConfigureKestrel(o => o.Limits.MaxRequestBodySize = 512L * 1024 * 1024);
builder.Services.Configure<FormOptions>(o =>
{
    o.ValueLengthLimit = int.MaxValue;
    o.MultipartBodyLengthLimit = long.MaxValue;
});
var app = builder.Build();

var catalogue = new Catalogue(Path.Combine(AppContext.BaseDirectory, "data"));
string ordersDir = Environment.GetEnvironmentVariable("DESIGNHUB_ORDERS");
if (string.IsNullOrEmpty(ordersDir))
{
    ordersDir = Path.Combine(Path.GetTempPath(), "designhub-orders");
}
var orders = new OrderStore(ordersDir);

app.MapMethods("/index.php", new[] { "GET", "POST" }, async (HttpContext ctx) =>
{
    var p = new Dictionary<string, string>();
    foreach (var kv in ctx.Request.Query)
    {
        p[kv.Key] = kv.Value.Count > 0 ? kv.Value[kv.Value.Count - 1] : "";
    }
    string route = Get(p, "controller") + "/" + Get(p, "action");
    if (ctx.Request.HasFormContentType)
    {
        var form = await ctx.Request.ReadFormAsync();
        foreach (var kv in form)
        {
            p[kv.Key] = kv.Value.Count > 0 ? kv.Value[kv.Value.Count - 1] : "";
        }
    }
    string site = ctx.Request.Scheme + "://" + ctx.Request.Host.Value + "/";
    JsonObject reply = route switch
    {
        "sapi/createOrder" => orders.CreateOrder(p),
        "sapis/orderDesign" => orders.PostExtra("design", p),
        "sapis/orderFloor" => orders.PostExtra("floor", p),
        "sapi/getOrderDetail" => orders.Detail(Get(p, "oid")),
        "sapi/insertOrderImage" => orders.InsertImage(p),
        "sapi/getGoodsInfo" => catalogue.GoodsInfo(Get(p, "goods_id"), site),
        "sapi/getGoodsList" => catalogue.GoodsList(site),
        "sapi/getGoodsCategory" => catalogue.Categories(Get(p, "category_id")),
        "sapi/getGoodsByCate" => catalogue.GoodsByCate(Get(p, "cid"), Get(p, "curpage"), Get(p, "search[keywords]"), site),
        "sapis/inFavorite" => orders.Favorite(Get(p, "token"), Get(p, "rid")),
        "sapis/materialDetail" => catalogue.MaterialDetail(Get(p, "id"), site),
        _ => Fail("unknown action"),
    };
    return Results.Text(reply.ToJsonString(Json.Options), "application/json; charset=utf-8");
});

app.MapGet("/img/{id}.png", (string id) =>
{
    var g = catalogue.Find(id);
    if (g == null || g["color"] is not JsonArray c)
    {
        return Results.NotFound();
    }
    return Results.Bytes(Png.Solid(64, 64, (byte)(int)c[0], (byte)(int)c[1], (byte)(int)c[2]), "image/png");
});

app.MapGet("/bundles/{id}.bin", (string id) =>
{
    string file = catalogue.ModelFile(id);
    if (file == null)
    {
        return Results.NotFound();
    }
    using var aes = Aes.Create();
    aes.Key = Encoding.UTF8.GetBytes(Catalogue.BundleKey);
    byte[] bytes = aes.EncryptEcb(Encoding.UTF8.GetBytes(File.ReadAllText(file)), PaddingMode.PKCS7);
    return Results.Bytes(bytes, "application/octet-stream");
});

app.Lifetime.ApplicationStarted.Register(() =>
    Console.WriteLine("DesignHubServer listening on " + string.Join(", ", app.Urls) + ", orders in " + ordersDir));
app.Run();

static string Get(Dictionary<string, string> p, string key)
{
    return p.TryGetValue(key, out string v) && v != null ? v : "";
}

static JsonObject Fail(string reason)
{
    return new JsonObject { ["code"] = "100", ["data"] = reason };
}

static class Json
{
    public static readonly JsonSerializerOptions Options = new JsonSerializerOptions
    {
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
    };

    public static JsonObject Ok(JsonNode data)
    {
        return new JsonObject { ["code"] = "200", ["data"] = data };
    }

    public static string Str(JsonNode node, string key)
    {
        return node?[key] is JsonValue v && v.TryGetValue(out string s) ? s : "";
    }
}

/// <summary>Goods and categories read from data/goods.json and data/categories.json.</summary>
class Catalogue
{
    public const string BundleKey = "7f3c9a1e5b2d8046c1e9f0a3b7d25e64";
    const int PageSize = 8;
    readonly string dir;
    readonly List<JsonObject> goods;
    readonly List<JsonObject> categories;

    public Catalogue(string dataDir)
    {
        dir = dataDir;
        goods = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "goods.json"))).AsArray().Select(n => n.AsObject()).ToList();
        categories = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "categories.json"))).AsArray().Select(n => n.AsObject()).ToList();
    }

    public JsonObject Find(string id)
    {
        return goods.FirstOrDefault(g => Json.Str(g, "id") == id);
    }

    public string ModelFile(string id)
    {
        var g = Find(id);
        string file = Path.Combine(dir, "models", id + ".json");
        return g != null && Json.Str(g, "may") == "1" && File.Exists(file) ? file : null;
    }

    /// <summary>The goods as sent to the program: img and pc made absolute for this site, colour left out.</summary>
    JsonObject Public(JsonObject g, string site)
    {
        var o = new JsonObject();
        foreach (var kv in g)
        {
            if (kv.Key == "color")
            {
                continue;
            }
            string v = Json.Str(g, kv.Key);
            o[kv.Key] = kv.Key == "img" || kv.Key == "pc" ? site + v : v;
        }
        o["goods_id"] = Json.Str(g, "id");
        return o;
    }

    JsonObject Row(JsonObject g, string site)
    {
        var o = new JsonObject { ["goods_id"] = Json.Str(g, "id") };
        foreach (string k in new[] { "id", "name", "img", "layer", "may", "type", "seller_id", "sell_price" })
        {
            o[k] = k == "img" ? site + Json.Str(g, k) : Json.Str(g, k);
        }
        return o;
    }

    public JsonObject GoodsInfo(string id, string site)
    {
        var g = Find(id);
        return g == null ? new JsonObject { ["code"] = "100", ["data"] = "no goods" } : Json.Ok(Public(g, site));
    }

    /// <summary>Recommended goods (commend_id=4): the furniture models.</summary>
    public JsonObject GoodsList(string site)
    {
        var list = goods.Where(g => Json.Str(g, "may") == "1" && Json.Str(g, "type") == "1").Select(g => (JsonNode)Row(g, site));
        return Json.Ok(new JsonArray(list.ToArray()));
    }

    public JsonObject Categories(string categoryId)
    {
        string parent = string.IsNullOrEmpty(categoryId) ? "0" : categoryId;
        var list = categories.Where(c => Json.Str(c, "parent_id") == parent).Select(c => c.DeepClone());
        return Json.Ok(new JsonArray(list.ToArray()));
    }

    /// <summary>Goods of a category and of its sub-categories, 8 a page (curpage from 1), optionally filtered by name.</summary>
    public JsonObject GoodsByCate(string cid, string curpage, string keywords, string site)
    {
        var cats = new HashSet<string>();
        if (!string.IsNullOrEmpty(cid) && cid != "0")
        {
            cats.Add(cid);
            foreach (var c in categories.Where(c => Json.Str(c, "parent_id") == cid))
            {
                cats.Add(Json.Str(c, "id"));
            }
        }
        var all = goods.Where(g => (cats.Count == 0 || cats.Contains(Json.Str(g, "category_id")))
            && (keywords == "" || Json.Str(g, "name").Contains(keywords))).ToList();
        int pages = Math.Max(1, (all.Count + PageSize - 1) / PageSize);
        int page = int.TryParse(curpage, out int n) && n > 1 ? n : 1;
        var rows = all.Skip((page - 1) * PageSize).Take(PageSize).Select(g => (JsonNode)Row(g, site));
        var reply = Json.Ok(new JsonArray(rows.ToArray()));
        reply["total_page"] = pages.ToString();
        return reply;
    }

    public JsonObject MaterialDetail(string id, string site)
    {
        var g = Find(id);
        if (g == null)
        {
            return new JsonObject { ["code"] = "100", ["data"] = "no material" };
        }
        return Json.Ok(new JsonObject { ["id"] = id, ["img"] = site + Json.Str(g, "img"), ["size"] = Json.Str(g, "size") });
    }
}

/// <summary>
/// Orders, one JSON file each, plus counter.json, favorites.json and images/ in the orders folder. A design or floor
/// post without a known orderId is attached to the order that createOrder makes for the same token, whichever comes first.
/// </summary>
class OrderStore
{
    readonly string dir;
    readonly object gate = new object();
    readonly Dictionary<string, Dictionary<string, string>> pending = new Dictionary<string, Dictionary<string, string>>();
    readonly Dictionary<string, (string id, HashSet<string> got)> lastCreated = new Dictionary<string, (string, HashSet<string>)>();
    static readonly string[] Fields =
    {
        "delivery_id", "accept_time", "payment", "order_message", "tax_title", "num", "origin", "mobile",
        "room_type_id", "accept_name", "built_area", "house_type", "room_style_id", "village_id",
    };

    public OrderStore(string folder)
    {
        dir = folder;
        Directory.CreateDirectory(Path.Combine(dir, "images"));
    }

    string OrderPath(string id)
    {
        return Path.Combine(dir, "order-" + id + ".json");
    }

    JsonObject Load(string id)
    {
        if (!long.TryParse(id, out _) || !File.Exists(OrderPath(id)))
        {
            return null;
        }
        return JsonNode.Parse(File.ReadAllText(OrderPath(id))).AsObject();
    }

    void Save(JsonObject order)
    {
        string path = OrderPath(Json.Str(order, "id"));
        File.WriteAllText(path + ".tmp", order.ToJsonString(Json.Options));
        File.Move(path + ".tmp", path, true);
    }

    /// <summary>Next number of the named counter in counter.json (never below an existing order file's id).</summary>
    long Next(string name)
    {
        string path = Path.Combine(dir, "counter.json");
        var counter = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : new JsonObject();
        long n = counter[name] is JsonValue v ? v.GetValue<long>() : 0;
        if (name == "order")
        {
            foreach (string f in Directory.GetFiles(dir, "order-*.json"))
            {
                if (long.TryParse(Path.GetFileNameWithoutExtension(f).Substring(6), out long k))
                {
                    n = Math.Max(n, k);
                }
            }
        }
        counter[name] = ++n;
        File.WriteAllText(path, counter.ToJsonString());
        return n;
    }

    static string UserId(string token)
    {
        if (string.IsNullOrEmpty(token))
        {
            return "0";
        }
        uint h = 2166136261;
        foreach (char c in token)
        {
            h = (h ^ c) * 16777619;
        }
        return (h % 900000 + 100000).ToString();
    }

    /// <summary>buy_info: records split on ';', each goodsId | count | JSON array text (split on the first two '|').</summary>
    static JsonArray ParseBuyInfo(string buyInfo)
    {
        var rows = new JsonArray();
        foreach (string record in buyInfo.Split(';'))
        {
            string[] parts = record.Split('|', 3);
            if (parts.Length == 3 && parts[0].Trim() != "")
            {
                rows.Add(new JsonObject { ["goods_id"] = parts[0].Trim(), ["goods_num"] = parts[1].Trim(), ["goods_detail"] = parts[2] });
            }
        }
        return rows;
    }

    public JsonObject CreateOrder(Dictionary<string, string> p)
    {
        string name = p.GetValueOrDefault("name");
        if (string.IsNullOrEmpty(name))
        {
            return new JsonObject { ["code"] = "100", ["data"] = "订单名称不能为空" };
        }
        string token = p.GetValueOrDefault("token") ?? "";
        lock (gate)
        {
            var order = Load(p.GetValueOrDefault("id") ?? "");
            bool created = order == null;
            if (created)
            {
                string id = Next("order").ToString();
                order = new JsonObject
                {
                    ["id"] = id, ["user_id"] = UserId(token), ["token"] = token, ["created"] = DateTime.UtcNow.ToString("o"),
                    ["floor_info"] = new JsonArray(), ["design_info"] = new JsonArray(), ["images"] = new JsonArray(),
                };
            }
            order["name"] = name;
            order["order_detail"] = p.GetValueOrDefault("order_detail") ?? "";
            order["buy_info"] = p.GetValueOrDefault("buy_info") ?? "";
            order["goods_info"] = ParseBuyInfo(p.GetValueOrDefault("buy_info") ?? "");
            order["order_img"] = p.GetValueOrDefault("order_img") ?? "";
            var fields = new JsonObject();
            foreach (string f in Fields)
            {
                if (p.TryGetValue(f, out string v))
                {
                    fields[f] = v;
                }
            }
            order["fields"] = fields;
            order["updated"] = DateTime.UtcNow.ToString("o");
            if (created)
            {
                var got = new HashSet<string>();
                if (pending.Remove(token, out var held))
                {
                    foreach (var kv in held)
                    {
                        AddExtra(order, kv.Key, kv.Value);
                        got.Add(kv.Key);
                    }
                }
                lastCreated[token] = (Json.Str(order, "id"), got);
            }
            Save(order);
            return new JsonObject { ["code"] = "200", ["data"] = "保存成功", ["id"] = Json.Str(order, "id") };
        }
    }

    static void AddExtra(JsonObject order, string kind, string json)
    {
        var list = order[kind + "_info"] as JsonArray ?? new JsonArray();
        order[kind + "_info"] = list;
        list.Insert(0, new JsonObject { ["json"] = json, ["time"] = DateTime.UtcNow.ToString("o") });
        while (list.Count > 10)
        {
            list.RemoveAt(list.Count - 1);
        }
    }

    /// <summary>orderDesign (kind "design") and orderFloor (kind "floor"): keep the latest json per order.</summary>
    public JsonObject PostExtra(string kind, Dictionary<string, string> p)
    {
        string token = p.GetValueOrDefault("token") ?? "";
        string json = p.GetValueOrDefault("json") ?? "";
        lock (gate)
        {
            var order = Load(p.GetValueOrDefault("orderId") ?? "");
            if (order == null && lastCreated.TryGetValue(token, out var last) && !last.got.Contains(kind))
            {
                order = Load(last.id);
                last.got.Add(kind);
            }
            if (order != null)
            {
                AddExtra(order, kind, json);
                Save(order);
            }
            else
            {
                if (!pending.TryGetValue(token, out var held))
                {
                    pending[token] = held = new Dictionary<string, string>();
                }
                held[kind] = json;
            }
        }
        return Json.Ok("ok");
    }

    public JsonObject Detail(string oid)
    {
        JsonObject order;
        lock (gate)
        {
            order = Load(oid);
        }
        if (order == null)
        {
            return new JsonObject { ["code"] = "100", ["data"] = "no order" };
        }
        var floors = new JsonArray();
        foreach (var f in order["floor_info"] as JsonArray ?? new JsonArray())
        {
            floors.Add(new JsonObject { ["json"] = Json.Str(f, "json") });
        }
        var goodsInfo = new JsonArray();
        foreach (var g in order["goods_info"] as JsonArray ?? new JsonArray())
        {
            goodsInfo.Add(new JsonObject { ["goods_id"] = Json.Str(g, "goods_id"), ["goods_detail"] = Json.Str(g, "goods_detail") });
        }
        return Json.Ok(new JsonObject
        {
            ["id"] = Json.Str(order, "id"),
            ["user_id"] = Json.Str(order, "user_id"),
            ["name"] = Json.Str(order, "name"),
            ["order_detail"] = Json.Str(order, "order_detail").Replace("#", "\\u0023"),
            ["floor_info"] = floors,
            ["goods_info"] = goodsInfo,
        });
    }

    public JsonObject InsertImage(Dictionary<string, string> p)
    {
        string orderId = p.GetValueOrDefault("order_id") ?? "";
        string image = p.GetValueOrDefault("image") ?? "";
        lock (gate)
        {
            string id = Next("image").ToString();
            byte[] bytes;
            try
            {
                bytes = Convert.FromBase64String(image);
            }
            catch (FormatException)
            {
                bytes = Encoding.UTF8.GetBytes(image);
            }
            File.WriteAllBytes(Path.Combine(dir, "images", id + ".jpg"), bytes);
            var order = Load(orderId);
            if (order != null)
            {
                var list = order["images"] as JsonArray ?? new JsonArray();
                order["images"] = list;
                list.Add(new JsonObject
                {
                    ["id"] = id, ["name"] = p.GetValueOrDefault("name") ?? "", ["type"] = p.GetValueOrDefault("type") ?? "",
                    ["room_type_id"] = p.GetValueOrDefault("room_type_id") ?? "", ["file"] = "images/" + id + ".jpg",
                });
                Save(order);
            }
            return new JsonObject { ["code"] = "200", ["id"] = id, ["data"] = "上传成功" };
        }
    }

    public JsonObject Favorite(string token, string rid)
    {
        lock (gate)
        {
            string path = Path.Combine(dir, "favorites.json");
            var all = File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : new JsonObject();
            var list = all[token] as JsonArray ?? new JsonArray();
            all[token] = list;
            if (!list.Any(n => n.GetValue<string>() == rid))
            {
                list.Add(rid);
            }
            File.WriteAllText(path, all.ToJsonString(Json.Options));
        }
        return Json.Ok("收藏成功");
    }
}

/// <summary>A minimal PNG encoder: one IHDR, one zlib IDAT of unfiltered RGB rows, IEND.</summary>
static class Png
{
    static readonly uint[] Table = Enumerable.Range(0, 256).Select(n =>
    {
        uint c = (uint)n;
        for (int k = 0; k < 8; k++)
        {
            c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
        }
        return c;
    }).ToArray();

    public static byte[] Solid(int w, int h, byte r, byte g, byte b)
    {
        var raw = new byte[h * (1 + 3 * w)];
        for (int y = 0; y < h; y++)
        {
            for (int x = 0; x < w; x++)
            {
                int i = y * (1 + 3 * w) + 1 + 3 * x;
                raw[i] = r;
                raw[i + 1] = g;
                raw[i + 2] = b;
            }
        }
        var z = new MemoryStream();
        using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true))
        {
            zs.Write(raw);
        }
        var header = new byte[13];
        BigEndian(header, 0, (uint)w);
        BigEndian(header, 4, (uint)h);
        header[8] = 8;
        header[9] = 2;
        var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        Chunk(png, "IHDR", header);
        Chunk(png, "IDAT", z.ToArray());
        Chunk(png, "IEND", Array.Empty<byte>());
        return png.ToArray();
    }

    static void Chunk(Stream s, string type, byte[] data)
    {
        var buf = new byte[12 + data.Length];
        BigEndian(buf, 0, (uint)data.Length);
        Encoding.ASCII.GetBytes(type, 0, 4, buf, 4);
        data.CopyTo(buf, 8);
        uint crc = 0xFFFFFFFFu;
        for (int i = 4; i < 8 + data.Length; i++)
        {
            crc = Table[(crc ^ buf[i]) & 0xFF] ^ (crc >> 8);
        }
        BigEndian(buf, 8 + data.Length, crc ^ 0xFFFFFFFFu);
        s.Write(buf);
    }

    static void BigEndian(byte[] b, int at, uint v)
    {
        b[at] = (byte)(v >> 24);
        b[at + 1] = (byte)(v >> 16);
        b[at + 2] = (byte)(v >> 8);
        b[at + 3] = (byte)v;
    }
}
