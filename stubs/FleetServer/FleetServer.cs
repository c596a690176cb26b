// Stand-in for the fleet server (it commands the cars' GPS units): the /gps/*.php pages the clients call,
// answered from state kept in memory and loaded from a data file (fleet.txt beside it).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace FleetServer
{
	public class User
	{
		public string Name, Password, Role, Dispatcher;
		public List<string> Cars = new List<string>();
	}

	public class Car
	{
		public string Number, Phone, Params, Pending = "";
		public bool Online, TakesOutputs;
		public int Restarts;
		public List<string> Services = new List<string>();
		/// <summary>Commands sent to the unit through pentru_protel.php and listen.php.</summary>
		public List<string> Commands = new List<string>();
		/// <summary>Pending output commands, cmo(N), with their state.</summary>
		public SortedDictionary<int, string> Outputs = new SortedDictionary<int, string>();
		public SortedDictionary<int, string> InputRules = new SortedDictionary<int, string>();
		public SortedDictionary<int, string> OutputRules = new SortedDictionary<int, string>();
	}

	public class Fleet
	{
		public List<User> Users = new List<User>();
		public List<Car> Cars = new List<Car>();
		/// <summary>The other records of the data, by kind, each without its kind.</summary>
		public Dictionary<string, List<string[]>> Records = new[] { "group", "subgroup", "groupsub", "subcar", "firm", "sale", "dispatcher", "carmsg", "tocar", "dispmsg", "displog" }.ToDictionary(k => k, k => new List<string[]>());
		/// <summary>Where each request and its answer is logged.</summary>
		public TextWriter Log = TextWriter.Null;
		private HttpListener listener;

		public Fleet(string data)
		{
			foreach (string line in data.Replace("\r", "").Split('\n'))
			{
				if (line.Trim().Length == 0 || line.StartsWith("#"))
					continue;
				string[] f = line.Split('\t');
				switch (f[0])
				{
					case "user":
						Users.Add(new User { Name = f[1], Password = f[2], Role = f[3], Dispatcher = f[4] });
						break;
					case "car":
						Cars.Add(new Car { Number = f[1], Phone = f[2], Online = f[3] == "Y", TakesOutputs = f[4] == "Y", Params = f[5] });
						break;
					case "owner":
						Users.First(u => u.Name == f[1]).Cars.Add(f[2]);
						break;
					case "service":
						Find(f[1]).Services.Add(f[2]);
						break;
					case "input":
						Find(f[1]).InputRules[int.Parse(f[2])] = f[3];
						break;
					case "output":
						Find(f[1]).OutputRules[int.Parse(f[2])] = f[3];
						break;
					default:
						if (!Records.ContainsKey(f[0]))
							throw new InvalidDataException("fleet data: unknown record " + f[0]);
						Records[f[0]].Add(f.Skip(1).ToArray());
						break;
				}
			}
		}

		public Car Find(string number)
		{
			return Cars.FirstOrDefault(c => c.Number == number);
		}

		/// <summary>host:port this server answers on, as the clients call it.</summary>
		public string Host;

		public void Start(int port)
		{
			Host = "127.0.0.1:" + port;
			listener = new HttpListener();
			listener.Prefixes.Add("http://" + Host + "/");
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			listener.Close();
		}

		private void Serve()
		{
			while (listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); }
				catch { return; }
				NameValueCollection p = HttpUtility.ParseQueryString(ctx.Request.Url.Query);
				using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
					p.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
				string page = ctx.Request.Url.AbsolutePath, text;
				try { text = Answer(page, p); }
				catch (Exception ex) { text = "ERROR: " + ex.Message; }
				Log.WriteLine(DateTime.Now.ToString("HH:mm:ss") + " " + page + " " + p + " -> " + text);
				byte[] body = Encoding.UTF8.GetBytes("<html><body>" + text + "</body></html>");
				ctx.Response.ContentType = "text/html";
				ctx.Response.ContentLength64 = body.Length;
				ctx.Response.OutputStream.Write(body, 0, body.Length);
				ctx.Response.Close();
			}
		}

		private User Login(NameValueCollection p)
		{
			return Users.FirstOrDefault(u => u.Name == p["user"] && u.Password == p["pass"]);
		}

		private IEnumerable<Car> CarsOf(User u)
		{
			return u.Cars.Select(Find);
		}

		/// <summary>The text of a page's answer, without the html around it.</summary>
		private string Answer(string page, NameValueCollection p)
		{
			string now = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			User user = Login(p);
			Car car = Find(p["car"] ?? "");
			switch (page)
			{
				case "/gps/online.php":
					return string.Join(";", (p["cars"] ?? "").Split(';').Where(n => Find(n) != null && Find(n).Online));

				case "/gps/cars_tel.php":
					if (user == null)
						return "Eroare: user sau parola gresita";
					if (user.Cars.Count == 0)
						return "Nu aveti nici o masina";
					return string.Concat(CarsOf(user).Select(c => c.Number + "<>" + c.Phone + "<>" + string.Join(";", c.Services) + "<>" + Io(c) + "<br>"));

				case "/gps/pentru_protel.php":
					if (car == null)
						return "ERROR: masina " + p["car"] + " nu exista";
					string service = car.Services.FirstOrDefault(s => s.Split('~')[0] == p["telcom"] && s.Split('~')[1] == "IN" && s.Split('~')[2] == p["semnif"]);
					if (service == null)
						return "ERROR: masina " + car.Number + " nu are serviciul " + p["semnif"] + " pe numarul " + p["telcom"];
					car.Commands.Add(p["semnif"] + " prin " + p["telcom"] + (p["tip"] == "0" ? " CSD" : " GPRS"));
					return "comanda " + service.Split('~')[3] + " a fost trimisa la " + car.Number + " prin " + p["telcom"];

				case "/gps/listen.php":
					if (user == null)
						return "ERROR: user sau parola gresita";
					if (car == null || !user.Cars.Contains(car.Number))
						return "ERROR: masina " + p["car"] + " nu este a dumneavoastra";
					if (!car.Online)
						return "Masina " + car.Number + " nu este on-line pe GPRS";
					car.Commands.Add("6 prin GPRS");
					return "Masina " + car.Number + ": go to listen";

				case "/gps/cars_g_sg.php":
					if (user == null)
						return "Eroare: user sau parola gresita";
					if (user.Cars.Count == 0)
						return "Nu aveti nici o masina";
					var links = Records["subcar"].Where(l => user.Cars.Contains(l[1])).ToList();
					var groupLinks = Records["groupsub"].Where(l => links.Any(c => c[0] == l[1])).ToList();
					var groups = Records["group"].Where(g => groupLinks.Any(l => l[0] == g[0])).ToList();
					return "Masini<br>" + Lines(user.Cars)
						+ "Grupuri<br>" + Lines(groups.Select(g => g[0] + ";" + g[1] + ";" + g[2]))
						+ "Subgrupuri<br>" + Lines(Records["subgroup"].Where(sg => links.Any(l => l[0] == sg[0])).Select(sg => sg[0] + ";" + sg[1]))
						+ "Grupuri-Subgrupuri<br>" + Lines(groupLinks.Select(l => l[0] + ";" + l[1]))
						+ "Subgrupuri-Masini<br>" + Lines(links.Select(l => l[0] + ";" + l[1]))
						+ "Firme<br>" + Lines(Records["firm"].Where(fm => groups.Any(g => g[2] == fm[0])).Select(fm => fm[0] + ";" + fm[1]));

				case "/gps/vnz.php":
					if (user == null)
						return "Eroare: user sau parola gresita";
					string from = p["dela"].Replace('~', ' ').Replace('_', ':'), to = p["panala"].Replace('~', ' ').Replace('_', ':');
					Func<string, string, bool> inSubgroup = (sg, number) => Records["subcar"].Any(l => l[0] == sg && l[1] == number);
					var sales = Records["sale"].Where(sale => user.Cars.Contains(sale[0])
						&& (p["nr_masina"] == "0" || sale[0] == p["nr_masina"])
						&& (p["Id_subgrup"] == "0" || inSubgroup(p["Id_subgrup"], sale[0]))
						&& (p["Id_grup"] == "0" || Records["groupsub"].Any(l => l[0] == p["Id_grup"] && inSubgroup(l[1], sale[0])))
						&& string.CompareOrdinal(sale[1], from) >= 0 && string.CompareOrdinal(sale[1], to) <= 0);
					return "<table>" + string.Concat(sales.Select(sale => "<tr><td>" + string.Join("</td><td>", sale) + "</td></tr>")) + "</table>";

				case "/gps/edisp.php":
					if (user == null)
						return "Eroare: user sau parola gresita";
					if (user.Dispatcher == "-")
						return "NU";
					return string.Join(";", Records["dispatcher"].Select(d => d[1] + "," + (d[2] == "*" ? Host : d[2]) + "," + d[0] + "," + (d[0] == user.Dispatcher ? "1" : "0")));

				case "/gps/serial.php":
					List<Car> cars = Named(p["cars"], ',');
					foreach (Car c in cars)
						Records["tocar"].Add(new[] { c.Number, now, p["user"], p["text"] });
					return "Mesajul a fost trimis la: " + string.Join(", ", cars.Select(c => c.Number));

				case "/gps/read.php":
					string[] names = (p["cars"] ?? "").Split(';');
					return string.Concat(Records["carmsg"].Where(m => names.Contains(m[0]) && Newer(m[1], p["ora"])).Select(m => "[" + m[0] + "<>" + m[1] + "]: " + m[2] + "<br>"));

				case "/gps/txttodisp.php":
					if (Dispatcher(p["idd"]) == null)
						return "Eroare: dispecerul " + p["idd"] + " nu exista";
					Records["dispmsg"].Add(new[] { p["idds"], p["idd"], now, p["text"] });
					return "Mesaj primit de " + Dispatcher(p["idd"]);

				case "/gps/txtdisp.php":
					Records["displog"].Add(new[] { p["idd"], p["user"], p["disps"], now, p["text"] });
					return "Mesaj inregistrat";

				case "/gps/readdisp.php":
					return string.Concat(Records["dispmsg"].Where(m => m[1] == p["idd"] && Newer(m[2], p["ora"])).Select(m => "[" + Dispatcher(m[0]) + "<>" + m[2] + "]: " + m[3] + "<br>"));

				case "/gps/cars_rules.php":
					if (user == null)
						return "Eroare: user sau parola gresita";
					if (user.Cars.Count == 0)
						return "";
					return user.Role + "~~" + string.Concat(CarsOf(user).Select(c => c.Number + "<>" + c.Params + "<>" + c.Pending + "<br>"));

				case "/gps/rules.php":
					string[] pars = (p["pars"] ?? "").Split(',');
					if (pars.Length < 2 || pars.Length % 2 != 0 || !pars.Where((x, i) => i % 2 == 0).All(n => int.TryParse(n, out int k) && k >= 1 && k <= 12))
						return "ERROR: parametri gresiti: " + p["pars"];
					cars = Named(p["cars"], ',');
					foreach (Car c in cars)
						c.Pending = p["pars"];
					return "Parametrii au fost trimisi la:<br>" + string.Join("<br>", cars.Select(c => c.Number));

				case "/gps/restart.php":
					if (user == null)
						return "ERROR: user sau parola gresita";
					if (user.Role == "5")
						return "ERROR: nu aveti dreptul sa restartati unitatile";
					cars = Named(p["cars"], ',');
					foreach (Car c in cars)
						c.Restarts++;
					return "Restart trimis la:<br>" + string.Join("<br>", cars.Select(c => c.Number));

				case "/gps/verrules.php":
					if (user == null)
						return "Eroare: user sau parola gresita";
					return string.Concat(CarsOf(user).Where(c => c.Pending.Length > 0).Select(c => c.Number + "<>" + c.Pending + "<br>"));
			}
			if (car == null)
				return "Eroare: masina " + p["car"] + " nu exista";
			switch (page)
			{
				case "/gps/vercmd.php":
					if (!car.TakesOutputs)
						return "Not defined";
					return string.Concat(car.Outputs.Select(o => "cmo(" + o.Key + ")<>" + o.Value + "<br>"));

				case "/gps/cmo.php":
					if (!car.TakesOutputs)
						return "Eroare: masina " + car.Number + " nu accepta comenzi la O-uri";
					car.Outputs[int.Parse(p["o"])] = "trimisa";
					return "Comanda cmo(" + p["o"] + ") a fost trimisa masinii " + car.Number;

				case "/gps/delcmd.php":
					string cmd = p["cmd"] ?? "";
					if (cmd.StartsWith("cmo(") && car.Outputs.Remove(int.Parse(cmd.Substring(4).TrimEnd(')'))))
						return "Comanda " + cmd + " a fost anulata pentru masina " + car.Number;
					return "Masina " + car.Number + " nu are comanda " + cmd;

				case "/gps/getio.php":
					return string.Concat(car.InputRules.Select(r => r.Key + "<>I<>" + r.Value + "<br>").Concat(car.OutputRules.Select(r => r.Key + "<>O<>" + r.Value + "<br>")));

				case "/gps/setio.php":
					SortedDictionary<int, string> inputs = p["i_rules"] == null ? car.InputRules : IoRules(p["i_rules"], 5);
					SortedDictionary<int, string> outputs = p["o_rules"] == null ? car.OutputRules : IoRules(p["o_rules"], 3);
					car.InputRules = inputs;
					car.OutputRules = outputs;
					return "Regulile I/O ale masinii " + car.Number + " au fost salvate";
			}
			return "Eroare: pagina " + page + " nu exista";
		}

		/// <summary>The name of a dispatcher, null for an unknown id.</summary>
		private string Dispatcher(string id)
		{
			return Records["dispatcher"].Where(d => d[0] == id).Select(d => d[1]).FirstOrDefault();
		}

		/// <summary>Whether a time YYYY-MM-DD hh:mm:ss is after ora; every time is, when ora is not given.</summary>
		private static bool Newer(string time, string ora)
		{
			return ora == null || string.CompareOrdinal(time, ora) > 0;
		}

		private static string Lines(IEnumerable<string> lines)
		{
			return string.Concat(lines.Select(l => l + "<br>"));
		}

		/// <summary>The cars a list names; an unknown one stops the page.</summary>
		private List<Car> Named(string list, char separator)
		{
			return (list ?? "").Split(separator).Select(n => Find(n) ?? throw new ArgumentException("masina " + n + " nu exista")).ToList();
		}

		/// <summary>I/O rules sent as nr,field,…;nr,field,…; each with the given number of fields after nr.</summary>
		private static SortedDictionary<int, string> IoRules(string text, int fields)
		{
			var rules = new SortedDictionary<int, string>();
			foreach (string rule in text.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] f = rule.Split(',');
				if (f.Length != fields + 1)
					throw new FormatException("regula gresita " + rule);
				rules[int.Parse(f[0])] = string.Join(",", f.Skip(1));
			}
			return rules;
		}

		/// <summary>The I/O rules of a car as cars_tel.php lists them, empty when it has none.</summary>
		private static string Io(Car c)
		{
			return string.Join(";", c.InputRules.Select(r => "I" + r.Key + "," + r.Value).Concat(c.OutputRules.Select(r => "O" + r.Key + "," + r.Value)));
		}

		static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8087;
			string data = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fleet.txt");
			new Fleet(File.ReadAllText(data)) { Log = Console.Out }.Start(port);
			Console.WriteLine("Fleet stand-in on http://127.0.0.1:" + port + "/gps/ with " + data);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
