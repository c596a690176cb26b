/*
 * Loads seven tab-separated report files into a fresh MariaDB database through the load program's
 * login form, then checks the rows each table ends up with. xUnit runs the constructor before each
 * test: it writes the reports under a new current folder, rebuilds the database from schema.sql
 * and shows the form. Fill then types the login, and a click on buttonConectare runs the upload.
 * Rows reads a table back with every column joined by tabs, so each result compares directly with
 * the file lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MySqlConnector;
using Xunit;

/// <summary>Runs against the MariaDB that ./run.sh test starts, in a database of its own.</summary>
public class LoadTests : IDisposable
{
	const string Database = "load_test";
	/// <summary>
	/// Has no Database part and ends with a semicolon, so the constructor can drop and create the
	/// database on it and Rows can append the Database part directly.
	/// </summary>
	static readonly string Connection = "Server=127.0.0.1;User ID=load;Password=load;";
	readonly load.FormAutentificare form = new load.FormAutentificare();
	readonly string dir;

	/// <summary>
	/// Keyed by file name without .txt. Some lines are shorter than their table, and the values
	/// with an apostrophe, backslashes and double quotes must come back from the database
	/// unchanged.
	/// </summary>
	static readonly Dictionary<string, string[]> Reports = new Dictionary<string, string[]>
	{
		["raport_global"] = new[] { "2026-12-01\tB-01-AAA\tkm\t120\t80", "2026-12-01\tB-02-BBB\tore\t8" },
		["raport_io"] = new[] { "2026-12-01\tB-01-AAA\t10:00:00\tUsa deschisa\tI1\t44.43\t26.10" },
		["raport_deplasare"] = new[]
		{
			"2026-12-01\tB-01-AAA\tIndisponibil\t00:10\t08:00\t08:10",
			"2026-12-01\tB-01-AAA\tDeplasare\t01:00\t08:10\t09:10\t42.5\t40.1\t11.8\t42\t25\t90",
			"2026-12-01\tB-01-AAA\tStationare\t00:20\t09:10\t09:30\t44.43\t26.10\t1200",
			"2026-12-01\tB-01-AAA\tOprire\t00:05\t09:30\t09:35",
		},
		["raport_stationari"] = new[] { "2026-12-01\tB-01-AAA\t00:20\t09:10\t09:30\t44.43\t26.10\t1200" },
		["raport_geozone"] = new[] { "2026-12-01\tB-01-AAA\tBucuresti\tDepozit 'Nord'\tintrare\t08:05:00" },
		["raport_geopuncte"] = new[] { "2026-12-01\tB-01-AAA\tMagazin\tStr. Lunga 3\t09:12:00\tIon\t00:18\t09:12\t09:30\t44.43\t26.10\t1080" },
		["raport_conflicte"] = new[] { "2026-12-01\tB-01-AAA\tIon\t09:40\tC:\\rapoarte\\zi.txt\tOprire in afara \"traseului\"" },
	};

	public LoadTests()
	{
		dir = Ui.Folder(1);
		// The upload finds the reports under conflicte/temp of the current folder; deleting one
		// there is how AMissingReportIsNamed makes the upload fail.
		Directory.CreateDirectory(Path.Combine(dir, "conflicte", "temp"));
		foreach (var report in Reports)
			File.WriteAllLines(Path.Combine(dir, "conflicte", "temp", report.Key + ".txt"), report.Value);
		using (var c = new MySqlConnection(Connection))
		{
			c.Open();
			// One command drops and creates the database, switches to it and runs the whole schema
			// file, so every test starts from empty tables even after a test that uploaded.
			new MySqlCommand("DROP DATABASE IF EXISTS " + Database + "; CREATE DATABASE " + Database + "; USE " + Database + "; "
				+ File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")), c).ExecuteNonQuery();
		}
		form.Show();
	}

	public void Dispose()
	{
		form.Dispose();
	}

	/// <summary>
	/// The default password matches the account in Connection; any other value reaches the server
	/// as a wrong login.
	/// </summary>
	void Fill(string password = "load")
	{
		Ui.Get<TextBox>(form, "textBoxServer").Text = "127.0.0.1";
		Ui.Get<TextBox>(form, "textBoxBaza").Text = Database;
		Ui.Get<TextBox>(form, "textBoxCont").Text = "load";
		Ui.Get<TextBox>(form, "textBoxParola").Text = password;
	}

	static string[] Rows(string table)
	{
		var rows = new List<string>();
		using (var c = new MySqlConnection(Connection + "Database=" + Database))
		{
			c.Open();
			// Every column is read as text, so the expected rows list the columns in table order
			// with tabs between them.
			using (var r = new MySqlCommand("SELECT * FROM " + table, c).ExecuteReader())
				while (r.Read())
					rows.Add(string.Join("\t", Enumerable.Range(0, r.FieldCount).Select(r.GetString)));
		}
		return rows.ToArray();
	}

	[Fact]
	public void UploadPutsEveryReportIntoItsTableOnce()
	{
		Fill();
		Assert.Equal(new[] { "All data are in database" }, Ui.Click(form, "buttonConectare"));
		// Columns a report line lacks are stored as "-": the second general line has one value
		// fewer than the first and gains one dash.
		Assert.Equal(new[] { "2026-12-01\tB-01-AAA\tkm\t120\t80", "2026-12-01\tB-02-BBB\tore\t8\t-" }, Rows("general_situation"));
		Assert.Equal(Reports["raport_io"], Rows("io_situation"));
		// Tracking rows spread over fifteen columns by their kind: the six movement values go to
		// columns 7-12, the three stop values to 13-15, and a row with neither gets dashes in all
		// nine.
		Assert.Equal(new[]
		{
			"2026-12-01\tB-01-AAA\tIndisponibil\t00:10\t08:00\t08:10\t-\t-\t-\t-\t-\t-\t-\t-\t-",
			"2026-12-01\tB-01-AAA\tDeplasare\t01:00\t08:10\t09:10\t42.5\t40.1\t11.8\t42\t25\t90\t-\t-\t-",
			"2026-12-01\tB-01-AAA\tStationare\t00:20\t09:10\t09:30\t-\t-\t-\t-\t-\t-\t44.43\t26.10\t1200",
			"2026-12-01\tB-01-AAA\tOprire\t00:05\t09:30\t09:35\t-\t-\t-\t-\t-\t-\t-\t-\t-",
		}, Rows("tracking_situation"));
		Assert.Equal(Reports["raport_stationari"], Rows("waiting_situation"));
		Assert.Equal(Reports["raport_geozone"], Rows("geozone_situation"));
		Assert.Equal(Reports["raport_geopuncte"], Rows("geopoints_situation"));
		Assert.Equal(Reports["raport_conflicte"], Rows("conflict_situation"));
		// A second upload is refused and adds nothing, so the general table still holds only its
		// two rows.
		Assert.Equal(new[] { "You allready done" }, Ui.Click(form, "buttonConectare"));
		Assert.Equal(2, Rows("general_situation").Length);
	}

	[Fact]
	public void AMissingReportIsNamed()
	{
		string geozone = Path.Combine(dir, "conflicte", "temp", "raport_geozone.txt");
		File.Delete(geozone);
		Fill();
		Assert.Equal(new[] { "The raport_geozone.txt file don't exist!" }, Ui.Click(form, "buttonConectare"));
		// Neither table is filled while one file is missing, and the later successful upload
		// leaves single copies, not duplicates.
		Assert.Empty(Rows("waiting_situation"));
		Assert.Empty(Rows("geopoints_situation"));
		File.WriteAllLines(geozone, Reports["raport_geozone"]);
		Assert.Equal(new[] { "All data are in database" }, Ui.Click(form, "buttonConectare"));
		Assert.Equal(2, Rows("general_situation").Length);
		Assert.Single(Rows("waiting_situation"));
	}

	[Fact]
	public void WrongLoginClearsAccountAndPassword()
	{
		Fill("gresit");
		Assert.Equal(new[] { "Wrong autentification dates." }, Ui.Click(form, "buttonConectare"));
		// A refused login clears account and password but keeps the server.
		Assert.Equal("", Ui.Get<TextBox>(form, "textBoxCont").Text);
		Assert.Equal("", Ui.Get<TextBox>(form, "textBoxParola").Text);
		Assert.Equal("127.0.0.1", Ui.Get<TextBox>(form, "textBoxServer").Text);
		Assert.Empty(Rows("general_situation"));
	}
}
