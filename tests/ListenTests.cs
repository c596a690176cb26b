/*
 * Drives the listen client's main window, its services window and its help windows against an
 * in-memory fleet server built from Data. The tests check the cars it lists and the commands the
 * server records. Connect logs ana in, and Service checks one car and opens its services window,
 * where a test can look at the window and press a button on a named service. The car's Commands on
 * the server then show what was sent.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class ListenTests : IDisposable
{
	/// <summary>
	/// B-09-ZZZ is offline; B-01-AAA and B-05-MMM are online. The stub splits a service on '~' into
	/// number, IN or OUT, code, name, CSD or GPRS, and operator or client. pentru_protel.php
	/// matches the first three and answers with the name.
	/// </summary>
	const string Data = @"
user  ana  ana1  1  -
car  B-09-ZZZ  0740000009  N  N  p
car  B-01-AAA  0740000001  Y  N  p
car  B-05-MMM  0740000005  Y  N  p
owner  ana  B-09-ZZZ
owner  ana  B-01-AAA
owner  ana  B-05-MMM
service  B-01-AAA  0740900001~IN~0~Trecere GPRS~CSD~operator~x~x
service  B-01-AAA  0740900001~OUT~5~Alarma~CSD~operator~x~x
service  B-01-AAA  0740900001~IN~3~Blocare motor~GPRS~operator~x~x
service  B-01-AAA  0722000000~IN~1~Trecere GSM~CSD~client~x~x
service  B-01-AAA  0740900002~IN~6~Ascultare~CSD~operator~x~x
service  B-05-MMM  0740900005~IN~6~Ascultare~GPRS~operator~x~x
input  B-09-ZZZ  1  0,,1,10,0
input  B-05-MMM  1  0,,1,10,0
";
	readonly FleetServer.Fleet fleet = Ui.Fleet(Data);
	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets one fresh main window.
	/// </summary>
	readonly listen.Form1 form = new listen.Form1();

	public void Dispose()
	{
		form.Dispose();
		fleet.Stop();
	}

	void Connect(string pass = "ana1")
	{
		form.Show();
		form.server.SelectedIndex = 0;
		form.user.Text = "ana";
		form.pass.Text = pass;
		Assert.Empty(Ui.Click(form, "xpButton1"));
	}

	ListViewItem Row(string car)
	{
		return form.useri.Items.Cast<ListViewItem>().Single(i => i.Text == car);
	}

	[Fact]
	public void ConnectListsTheFleetWithPhoneStateAndColours()
	{
		Connect();
		// Cars are listed by number, though the data rows come 09, 01, 05. Column 1 is the phone
		// and column 2 the online state.
		Assert.Equal(new[] { "B-01-AAA", "B-05-MMM", "B-09-ZZZ" }, form.useri.Items.Cast<ListViewItem>().Select(i => i.Text));
		Assert.Equal("0740000009", Row("B-09-ZZZ").SubItems[1].Text);
		Assert.Equal("Y", Row("B-01-AAA").SubItems[2].Text);
		Assert.Equal("N", Row("B-09-ZZZ").SubItems[2].Text);
		Assert.Equal(Color.BurlyWood, Row("B-01-AAA").BackColor);
		Assert.Equal(Color.LightBlue, Row("B-05-MMM").BackColor);
		Assert.Equal(Color.PaleGreen, Row("B-09-ZZZ").BackColor);
	}

	[Fact]
	public void WrongPasswordShowsTheServersMessage()
	{
		form.Show();
		form.server.SelectedIndex = 0;
		form.user.Text = "ana";
		form.pass.Text = "gresit";
		Assert.Equal(new[] { "Eroare: user sau parola gresita" }, Ui.Click(form, "xpButton1"));
		// A failed login leaves the list empty.
		Assert.Empty(form.useri.Items);
	}

	[Fact]
	public void RefreshReadsTheOnlineStatesAgain()
	{
		Connect();
		// The states change only on the server; the columns must follow them after xpButton3.
		fleet.Find("B-09-ZZZ").Online = true;
		fleet.Find("B-01-AAA").Online = false;
		Assert.Empty(Ui.Click(form, "xpButton3"));
		Assert.Equal("Y", Row("B-09-ZZZ").SubItems[2].Text);
		Assert.Equal("N", Row("B-01-AAA").SubItems[2].Text);
	}

	[Fact]
	public void HelpShowsItsText()
	{
		Connect();
		string text = null;
		Ui.Click(form, "AGPS", f => text = ((listen.Help)f).mesaj.Text);
		Assert.Contains("bifati masina dorita si apasati pe butonul Servicii", text);
	}

	[Fact]
	public void ServicesNeedExactlyOneCheckedCar()
	{
		Connect();
		// Both no checked car and two checked cars are refused.
		Assert.Equal(new[] { "Nu ati bifat nici o masina pentru vizualizare servicii asociate!" }, Ui.Click(form, "xpButton13"));
		Row("B-01-AAA").Checked = true;
		Row("B-05-MMM").Checked = true;
		Assert.Equal(new[] { "Ati bifat mai mult de o masina pentru vizualizare servicii asociate!" }, Ui.Click(form, "xpButton13"));
	}

	/// <summary>Opens the services of car and, in that window, runs act on the named service.</summary>
	System.Collections.Generic.List<string> Service(string car, Func<listen.serviciu, Button> button, string name = null, Action<listen.servicii_masina> look = null)
	{
		// The row is checked first because xpButton13 needs exactly one checked car. button is
		// called only when name is given, so tests that only look pass null for it; null slots of
		// servicii_tel are skipped.
		Row(car).Checked = true;
		return Ui.Click(form, "xpButton13", f =>
		{
			var window = (listen.servicii_masina)f;
			look?.Invoke(window);
			if (name != null)
				button(window.servicii_tel.First(s => s != null && s.denumire.Text == name)).PerformClick();
		});
	}

	[Fact]
	public void ServicesWindowListsTheCarsInServices()
	{
		Connect();
		string[] shown = null;
		Service("B-01-AAA", null, look: w =>
		{
			Assert.Equal("B-01-AAA", w.Text);
			shown = w.servicii_tel.Where(s => s != null).Select(s => s.denumire.Text + "/" + s.telefon.Text).ToArray();
		});
		// The OUT service Alarma is left out. Operator services show GSM, and the client service
		// shows its own number, 0722000000.
		Assert.Equal(new[] { "Trecere GPRS/GSM", "Blocare motor/GSM", "Trecere GSM/0722000000", "Ascultare/GSM" }, shown);
	}

	[Fact]
	public void GoSendsTheCommandThroughTheServer()
	{
		Connect();
		var told = Service("B-01-AAA", s => s.xpButton1, "Blocare motor");
		// pentru_protel.php records the code and the number, and GPRS because tip was not 0 for
		// this GPRS service.
		Assert.Equal(new[] { "Blocare motor: comanda Blocare motor a fost trimisa la B-01-AAA prin 0740900001" }, told);
		Assert.Equal(new[] { "3 prin 0740900001 GPRS" }, fleet.Find("B-01-AAA").Commands);
	}

	[Fact]
	public void GoOnTheClientsOwnNumberOnlyShowsTheSteps()
	{
		Connect();
		var told = Service("B-01-AAA", s => s.xpButton1, "Trecere GSM");
		Assert.Single(told);
		// The client service sends nothing: only dialling steps are shown, and Commands stays
		// empty.
		Assert.Contains("Dati telefon de pe telefonul cu numarul 0722000000 la numarul 0740000001", told[0]);
		Assert.Empty(fleet.Find("B-01-AAA").Commands);
	}

	[Fact]
	public void ServerErrorOnGoIsShown()
	{
		Connect();
		// Clearing the services after Connect leaves the list the client already holds, so the
		// window still offers Trecere GPRS, while the stub finds no matching service.
		fleet.Find("B-01-AAA").Services.Clear();
		var told = Service("B-01-AAA", s => s.xpButton1, "Trecere GPRS");
		Assert.Single(told);
		// The stub's error names code 0 of Trecere GPRS; the client is expected to add a retry
		// hint.
		Assert.StartsWith("ERROR: masina B-01-AAA nu are serviciul 0", told[0]);
		Assert.EndsWith("Incercati din nou peste un minut", told[0]);
	}

	[Fact]
	public void ListeningGoesOverGprsWhenTheCarIsOnline()
	{
		Connect();
		// B-05-MMM is online, so listen.php records 6 prin GPRS and answers go to listen.
		var told = Service("B-05-MMM", s => s.xpButton1, "Ascultare");
		Assert.Equal(new[] { "Masina B-05-MMM: go to listen" }, told);
		Assert.Equal(new[] { "6 prin GPRS" }, fleet.Find("B-05-MMM").Commands);
	}

	[Fact]
	public void ListeningSendsAPasswordWithReservedCharactersAsTyped()
	{
		// listen.php checks the user and password too, so '&', '+' and '%41' must reach it encoded
		// to match.
		fleet.Users[0].Password = "a&1+ %41";
		Connect("a&1+ %41");
		Assert.Equal(new[] { "Masina B-05-MMM: go to listen" }, Service("B-05-MMM", s => s.xpButton1, "Ascultare"));
	}

	[Fact]
	public void ListeningFallsBackToGsmWhenTheCarIsNotOnGprs()
	{
		Connect();
		// listen.php refuses an offline car. The client is then expected to warn and send code 6
		// through pentru_protel.php on the Ascultare number with tip 0, hence CSD.
		fleet.Find("B-01-AAA").Online = false;
		var told = Service("B-01-AAA", s => s.xpButton1, "Ascultare");
		Assert.Equal(2, told.Count);
		Assert.StartsWith("Masina nu e online pe GPRS.", told[0]);
		Assert.Equal("Ascultare: comanda Ascultare a fost trimisa la B-01-AAA prin 0740900002", told[1]);
		Assert.Equal(new[] { "6 prin 0740900002 CSD" }, fleet.Find("B-01-AAA").Commands);
	}

	[Fact]
	public void HelpOnListeningShowsItsText()
	{
		Connect();
		// xpButton2 only shows the listening help and sends no command.
		var told = Service("B-01-AAA", s => s.xpButton2, "Ascultare");
		Assert.Single(told);
		Assert.StartsWith("Regimul de ascultare este valabil dupa 15 secunde", told[0]);
	}
}
