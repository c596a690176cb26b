// The test helper of the suite: drives the programs' forms and reads what their message boxes tell the user.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Ui
{
	/// <summary>Controls touched from another thread than their own throw, as under a debugger on .NET.</summary>
	static Ui()
	{
		Control.CheckForIllegalCrossThreadCalls = true;
	}

	/// <summary>
	/// Runs act (a click) while a timer closes every message box it shows, and returns their
	/// texts. Any other window that opens is handed to dialog inside its own message loop, then
	/// closed; what dialog throws is thrown again here.
	/// </summary>
	internal static List<string> Run(Action act, Action<Form> dialog = null)
	{
		var texts = new List<string>();
		var before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
		var seen = new HashSet<Form>();
		Exception failure = null;
		var timer = new Timer { Interval = 50 };
		timer.Tick += (s, e) =>
		{
			foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
			{
				if (f.GetType().Name.Contains("MessageBox"))
				{
					texts.Add((string)Field(f, "msgbox_text"));
					f.Close();
				}
				else if (!before.Contains(f) && f.Visible && seen.Add(f))
					f.BeginInvoke((Action)(() =>
					{
						try { dialog?.Invoke(f); }
						catch (Exception ex) { failure = failure ?? ex; }
						f.Close();
					}));
			}
		};
		timer.Start();
		try { act(); }
		finally { timer.Stop(); timer.Dispose(); }
		if (failure != null)
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
		return texts;
	}

	internal static object Field(object o, string name)
	{
		for (var t = o.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			if (f != null)
				return f.GetValue(o);
		}
		throw new MissingFieldException(o.GetType().Name, name);
	}

	internal static T Get<T>(object o, string name)
	{
		return (T)Field(o, name);
	}

	/// <summary>Clicks the named button the way a user does.</summary>
	internal static List<string> Click(object form, string button, Action<Form> dialog = null)
	{
		return Run(() => Get<Button>(form, button).PerformClick(), dialog);
	}

	/// <summary>Calls the named event handler of form, as its control would.</summary>
	internal static List<string> Handler(object form, string method, Action<Form> dialog = null)
	{
		var m = form.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		return Run(() => m.Invoke(form, new object[] { form, EventArgs.Empty }), dialog);
	}

	/// <summary>A fresh working folder with server.txt pointing at port and an empty temp/, made current.</summary>
	internal static string Folder(int port)
	{
		var dir = Path.Combine(Path.GetTempPath(), "fleet-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(dir, "temp"));
		File.WriteAllText(Path.Combine(dir, "server.txt"), "Local\t127.0.0.1:" + port + "\n");
		Directory.SetCurrentDirectory(dir);
		return dir;
	}

	/// <summary>
	/// Starts the fleet stand-in with the test's data on a free port of 127.0.0.1 and makes a
	/// working folder pointing at it current. Fields of the data are separated by two spaces.
	/// </summary>
	internal static FleetServer.Fleet Fleet(string data)
	{
		var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
		probe.Start();
		int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		var fleet = new FleetServer.Fleet(data.Replace("  ", "\t"));
		fleet.Start(port);
		Folder(port);
		return fleet;
	}

	/// <summary>Lets the forms' own message loop run for the given time.</summary>
	internal static void Pump(int milliseconds)
	{
		var end = DateTime.Now.AddMilliseconds(milliseconds);
		while (DateTime.Now < end)
		{
			Application.DoEvents();
			System.Threading.Thread.Sleep(20);
		}
	}
}
