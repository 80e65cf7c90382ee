// Stand-in for the WIP web service that src/WIP/WIP.cs calls: document/literal SOAP on this
// machine's loopback (SoapCore), with the operations that MI calls. Accounts live in memory;
// Publish packs the news store folder (--store, by default store/ beside this file) into the
// user's zip package, which GET /package/{user} serves until Expire removes it.
using System.Collections.Concurrent;
using System.IO.Compression;
using System.ServiceModel;
using SoapCore;

var builder = WebApplication.CreateBuilder(args);
WIPService.Store = Path.GetFullPath(builder.Configuration["store"] ?? Path.Combine(AppContext.BaseDirectory, "store"));
WIPService.Packages = Directory.CreateTempSubdirectory("wip").FullName;
builder.Services.AddSoapCore();
builder.Services.AddHttpContextAccessor();
builder.Services.AddSingleton<WIPService>();
var app = builder.Build();
((IApplicationBuilder) app).UseSoapEndpoint<WIPService>("/wip.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer);
app.MapGet("/package/{user}", (string user) => File.Exists(WIPService.Package(user))
	? Results.File(WIPService.Package(user), "application/zip") : Results.NotFound());
app.Run();

[ServiceContract(Namespace = "http://WIP.dalreza.cc")]
public class WIPService(IHttpContextAccessor http)
{
	public static string Store;
	public static string Packages;
	static readonly ConcurrentDictionary<string, string> Accounts = new();
	// the store's time at each user's last fetched package
	static readonly ConcurrentDictionary<string, DateTime> Fetched = new();

	public static string Package(string user) => Path.Combine(Packages, Path.GetFileName(user) + ".zip");

	static DateTime StoreTime() => Directory.GetFiles(Store).Max(File.GetLastWriteTimeUtc);

	[OperationContract]
	public string Register(string id, string pwd, string alias) =>
		Accounts.TryAdd(id, pwd) ? "註冊成功: " + id : "帳號已存在: " + id;

	[OperationContract]
	public bool CheckAccount(string id, string pwd) => Accounts.TryGetValue(id, out var p) && p == pwd;

	[OperationContract]
	public string GetScript(string user)
	{
		var r = http.HttpContext.Request;
		return $"{r.Scheme}://{r.Host}/package/{Uri.EscapeDataString(user)}";
	}

	[OperationContract]
	public string Publish(string user, string alias, int maxCount, int minCount)
	{
		if (!Accounts.ContainsKey(user)) throw new FaultException("帳號不存在: " + user);
		if (Fetched.TryGetValue(user, out var t) && t >= StoreTime()) return "目前沒有新資料";
		File.Delete(Package(user));
		ZipFile.CreateFromDirectory(Store, Package(user));
		return "OK";
	}

	[OperationContract]
	public bool Deliver(string user) => File.Exists(Package(user));

	[OperationContract]
	public string Expire(string user)
	{
		Fetched[user] = StoreTime();
		File.Delete(Package(user));
		return "OK";
	}
}
