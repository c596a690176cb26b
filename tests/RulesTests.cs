/*
 * Drives the rules form against a fleet server started per test from the Data table. The tests
 * cover login by role, the car list with its online state, parameters and pending rules, the timed
 * refresh, parameter changes, restarts, output commands and the I/O rule dialog. Each test calls
 * Connect first, then checks rows, selects cars and clicks buttons through Ui, which returns the
 * message box texts shown meanwhile. The fleet's cars are read back to see what reached the
 * server, and Dispose stops the refresh timer before the form and server go.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class RulesTests : IDisposable
{
	/// <summary>
	/// Ui.Fleet turns the double spaces into tabs. Car lines give plate, a number, the online flag
	/// shown in the state column, a second Y/N flag and the parameters as number,value pairs;
	/// B-03-CCC, the only car with N in that second flag, is the one refused for output commands.
	/// The role-1 user owns all three cars, the role-5 user only B-01-AAA. Input and output lines
	/// give car, number and rule text.
	/// </summary>
	const string Data = @"
user  admin  a1  1  -
user  ion  i1  5  -
car  B-01-AAA  0740000001  Y  Y  1,5,2,512,3,60,4,30,5,orange,6,1234,7,12345678,8,gps.local,9,5000
car  B-02-BBB  0740000002  N  Y  1,10,2,1000,3,120,4,30,5,vodafone,6,4321,7,87654321,8,gps.local,9,5001
car  B-03-CCC  0740000003  Y  N  1,3,2,256,3,60,4,60,5,connex,6,1111,7,11111111,8,gps.local,9,5002
owner  admin  B-01-AAA
owner  admin  B-02-BBB
owner  admin  B-03-CCC
owner  ion  B-01-AAA
input  B-01-AAA  1  0,,1,10,0
input  B-01-AAA  2  2,0722111222,1,5,1
output  B-01-AAA  1  1,1,30
";
	/// <summary>
	/// Field initializers run in order, so Ui.Fleet makes the folder pointing at the server current
	/// before the form is built.
	/// </summary>
	readonly FleetServer.Fleet fleet = Ui.Fleet(Data);
	readonly rules.Form1 form = new rules.Form1();

	public void Dispose()
	{
		// The timer stops first so no refresh tick runs against a disposed form or a stopped
		// server.
		form.RefreshTimer.Stop();
		form.Dispose();
		fleet.Stop();
	}

	T Get<T>(string name) => Ui.Get<T>(form, name);
	ListView Cars => Get<ListView>("useri");
	ListViewItem Row(string car) => Cars.Items.Cast<ListViewItem>().Single(i => i.Text == car);
	string[] IoList => form.io_list.Items.Cast<ListViewItem>().Select(i => i.SubItems[0].Text + " " + i.SubItems[1].Text + " " + i.SubItems[2].Text).ToArray();

	/// <summary>
	/// The defaults log in as the role-1 user who owns every car; a successful login must show no
	/// message box.
	/// </summary>
	void Connect(string user = "admin", string pass = "a1")
	{
		form.Show();
		form.server.SelectedIndex = 0;
		form.user.Text = user;
		Get<TextBox>("pass").Text = pass;
		Assert.Empty(Ui.Click(form, "xpButton1"));
	}

	List<string> Select(string car)
	{
		// Runs the selection inside Ui.Run so any message box raised by the selection handlers is
		// closed and returned instead of blocking.
		return Ui.Run(() =>
		{
			foreach (ListViewItem i in Cars.Items)
				i.Selected = i.Text == car;
		});
	}

	[Fact]
	public void ConnectListsCarsWithStateParametersAndPendingRules()
	{
		// Set on the server before Connect so the first load already fills the pending column.
		fleet.Find("B-02-BBB").Pending = "1,7";
		Connect();
		Assert.Equal(new[] { "B-01-AAA", "B-02-BBB", "B-03-CCC" }, Cars.Items.Cast<ListViewItem>().Select(i => i.Text));
		// A row's columns are plate, online flag, the parameter string as the server holds it, and
		// the pending rules.
		Assert.Equal(new[] { "B-02-BBB", "N", fleet.Find("B-02-BBB").Params, "1,7" }, Row("B-02-BBB").SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text));
		Assert.Equal("Y", Row("B-01-AAA").SubItems[1].Text);
		Assert.Equal("", Row("B-01-AAA").SubItems[3].Text);
		Assert.True(Get<Button>("xpButton2").Visible);
		Assert.True(Get<Panel>("panel3").Visible);
		Assert.True(form.RefreshTimer.Enabled);
	}

	[Fact]
	public void RoleFiveHidesRestartAndTheParameters()
	{
		Connect("ion", "i1");
		Assert.Equal(new[] { "B-01-AAA" }, Cars.Items.Cast<ListViewItem>().Select(i => i.Text));
		Assert.False(Get<Button>("xpButton2").Visible);
		Assert.False(Get<Panel>("panel3").Visible);
	}

	[Fact]
	public void WrongPasswordShowsTheServersMessage()
	{
		form.Show();
		form.server.SelectedIndex = 0;
		form.user.Text = "admin";
		Get<TextBox>("pass").Text = "x";
		Assert.Equal(new[] { "Eroare: user sau parola gresita" }, Ui.Click(form, "xpButton1"));
	}

	[Fact]
	public void AutoRefreshBringsTheNewColumnUpToDate()
	{
		fleet.Find("B-02-BBB").Pending = "1,7";
		Connect();
		fleet.Find("B-01-AAA").Pending = "3,90";
		fleet.Find("B-02-BBB").Pending = "";
		// Pumps the message loop outside Ui.Run, so the refresh timer alone must update both rows
		// within 4.5 seconds: one gains pending rules, the other loses them.
		Ui.Pump(4500);
		Assert.Equal("3,90", Row("B-01-AAA").SubItems[3].Text);
		Assert.Equal("", Row("B-02-BBB").SubItems[3].Text);
	}

	[Fact]
	public void AutoRefreshShowsAServerErrorOnceUntilItIsClosed()
	{
		Connect();
		// Changing the password on the server makes every later refresh fail.
		fleet.Users[0].Password = "alta";
		int most = 0;
		var end = DateTime.Now.AddSeconds(7);
		// Ui.Pump closes no message boxes, so this timer counts the open ones every 100 ms and
		// closes them after seven seconds; most must end at exactly 1, so failing refreshes never
		// stack a second box while the first is open.
		var watch = new Timer { Interval = 100 };
		watch.Tick += (s, e) =>
		{
			var boxes = Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList();
			most = Math.Max(most, boxes.Count);
			if (DateTime.Now > end)
				boxes.ForEach(b => b.Close());
		};
		watch.Start();
		Ui.Pump(7500);
		watch.Stop();
		Assert.Equal(1, most);
	}

	[Fact]
	public void APasswordWithReservedCharactersLogsInRestartsAndRefreshes()
	{
		// The password mixes &, +, a space and %; login, restart, the timed refresh and the
		// refresh button all have to work with it.
		fleet.Users[0].Password = "a&1+ %41";
		Connect("admin", "a&1+ %41");
		Row("B-01-AAA").Checked = true;
		Assert.Equal(new[] { "Restart trimis la:\r\nB-01-AAA" }, Ui.Click(form, "xpButton2"));
		fleet.Find("B-01-AAA").Pending = "3,90";
		// Wrapping the pump in Ui.Run closes and collects any error box, and there must be none.
		Assert.Empty(Ui.Run(() => Ui.Pump(4500)));
		Assert.Equal("3,90", Row("B-01-AAA").SubItems[3].Text);
		fleet.Find("B-02-BBB").Online = true;
		Assert.Empty(Ui.Click(form, "xpButton3"));
		Assert.Equal("Y", Row("B-02-BBB").SubItems[1].Text);
	}

	[Fact]
	public void RefreshReadsCarsAndStatesAgain()
	{
		Connect();
		fleet.Find("B-02-BBB").Online = true;
		fleet.Find("B-01-AAA").Pending = "2,100";
		Assert.Empty(Ui.Click(form, "xpButton3"));
		Assert.Equal("Y", Row("B-02-BBB").SubItems[1].Text);
		Assert.Equal("2,100", Row("B-01-AAA").SubItems[3].Text);
	}

	[Fact]
	public void SetSendsTheCheckedParametersToTheCheckedCars()
	{
		Connect();
		Get<CheckBox>("ckb_AG").Checked = true;
		Get<NumericUpDown>("nud_AG").Value = 7;
		Get<CheckBox>("ckb_PV").Checked = true;
		Get<ComboBox>("cbx_PV").SelectedIndex = 1;
		Get<CheckBox>("ckb_PIN").Checked = true;
		Get<TextBox>("txt_PIN").Text = " 0042 ";
		Row("B-01-AAA").Checked = true;
		Row("B-02-BBB").Checked = true;
		// The three checked rules go out as number,value pairs in number order: nud_AG 7 gives
		// 1,7, provider index 1 gives 5,orange, and the PIN is trimmed to 6,0042.
		Assert.Equal(new[] { "Parametrii au fost trimisi la:\r\nB-01-AAA\r\nB-02-BBB" }, Ui.Click(form, "xpButton13"));
		Assert.Equal("1,7,5,orange,6,0042", fleet.Find("B-01-AAA").Pending);
		Assert.Equal("1,7,5,orange,6,0042", fleet.Find("B-02-BBB").Pending);
		// The unchecked car keeps its empty pending rules, while a checked car's pending column
		// updates without a refresh.
		Assert.Equal("", fleet.Find("B-03-CCC").Pending);
		Assert.Equal("1,7,5,orange,6,0042", Row("B-02-BBB").SubItems[3].Text);
	}

	[Fact]
	public void SetRefusesWrongParametersAndEmptyChoices()
	{
		Connect();
		Row("B-01-AAA").Checked = true;
		// Refusals are checked one at a time, each step clearing the last fault before setting up
		// the next.
		Assert.Equal(new[] { "Nu ati bifat nici o regula care sa se aplice masinilor bifate!" }, Ui.Click(form, "xpButton13"));
		Get<CheckBox>("ckb_PV").Checked = true;
		Assert.Equal(new[] { "Ati bifat schimbarea provider-ului dar nu ati ales nici un provider!" }, Ui.Click(form, "xpButton13"));
		Get<CheckBox>("ckb_PV").Checked = false;
		Get<CheckBox>("ckb_PIN").Checked = true;
		Get<TextBox>("txt_PIN").Text = "123";
		Assert.Equal(new[] { "PIN-ul trebuie sa aiba fix 4 cifre." }, Ui.Click(form, "xpButton13"));
		Get<TextBox>("txt_PIN").Text = "12a4";
		// Positions count from 1: the a in 12a4 is the third character.
		Assert.Equal(new[] { "Pozitia 3 din PIN nu este cifra!" }, Ui.Click(form, "xpButton13"));
		Get<CheckBox>("ckb_PIN").Checked = false;
		Get<CheckBox>("ckb_PUK").Checked = true;
		Get<TextBox>("txt_PUK").Text = "1234567";
		Assert.Equal(new[] { "PUK-ul trebuie sa aiba fix 8 cifre." }, Ui.Click(form, "xpButton13"));
		Get<TextBox>("txt_PUK").Text = "1234567x";
		Assert.Equal(new[] { "Pozitia 8 din PUK nu este cifra!" }, Ui.Click(form, "xpButton13"));
		Get<CheckBox>("ckb_PUK").Checked = false;
		Get<CheckBox>("ckb_UP").Checked = true;
		Get<TextBox>("txt_UP").Text = "ftp.local";
		Get<TextBox>("txt_passFTP").Text = "a,b";
		Assert.Equal(new[] { "Userul si parola pentru FTP nu pot contine ';' sau ','" }, Ui.Click(form, "xpButton13"));
		Get<TextBox>("txt_passFTP").Text = "";
		Get<TextBox>("txt_userFTP").Text = "a;b";
		Assert.Equal(new[] { "Userul si parola pentru FTP nu pot contine ';' sau ','" }, Ui.Click(form, "xpButton13"));
		// With a valid FTP user the only fault left is that no car is checked.
		Get<TextBox>("txt_userFTP").Text = "user";
		Row("B-01-AAA").Checked = false;
		Assert.Equal(new[] { "Nu ati bifat nici o masina la care sa aplicati noile reguli!" }, Ui.Click(form, "xpButton13"));
		// None of the refused clicks sent anything to the server.
		Assert.Equal("", fleet.Find("B-01-AAA").Pending);
	}

	[Fact]
	public void RestartRestartsTheCheckedCars()
	{
		Connect();
		Assert.Equal(new[] { "Nu ati bifat nici o masina pentru restartarea unitatii mobile!" }, Ui.Click(form, "xpButton2"));
		Row("B-01-AAA").Checked = true;
		Row("B-03-CCC").Checked = true;
		Assert.Equal(new[] { "Restart trimis la:\r\nB-01-AAA\r\nB-03-CCC" }, Ui.Click(form, "xpButton2"));
		// Restart counts follow the data order of the cars, so the unchecked B-02-BBB stays at 0.
		Assert.Equal(new[] { 1, 0, 1 }, fleet.Cars.Select(c => c.Restarts));
	}

	[Fact]
	public void DoubleClickShowsTheCarsParameters()
	{
		Connect();
		Select("B-02-BBB");
		var told = Ui.Handler(form, "useri_DoubleClick");
		// Each parameter pair of B-02-BBB appears as a labelled line, keys 1 to 9 in order, with 8
		// and 9 sharing the last line.
		Assert.Equal(new[] { "Masina B-02-BBB are parametrii:\r\n\r\n\tAchizitie GPS: 10 secunde\r\n\tDimensiune SEND: 1000 bytes\r\n\tInterval transmisie: 120 secunde\r\n\tDelay conectare: 30 secunde\r\n\tProvider: vodafone\r\n\tPIN: 4321\r\n\tPUK: 87654321\r\n\tServer: gps.local, PORT: 5001" }, told);
	}

	[Fact]
	public void SelectingACarShowsItsOutputCommands()
	{
		Connect();
		Assert.Empty(Select("B-03-CCC"));
		// cmd_o shows Not defined for a car that refuses output commands, FREE for one with none
		// pending, otherwise number:state pairs joined by semicolons; io_car follows the selected
		// car.
		Assert.Equal("Not defined", Get<Label>("cmd_o").Text);
		Assert.Equal("B-03-CCC", form.io_car.Text);
		fleet.Find("B-01-AAA").Outputs[2] = "trimisa";
		fleet.Find("B-01-AAA").Outputs[5] = "trimisa";
		Select("B-01-AAA");
		Assert.Equal("2:trimisa;5:trimisa", Get<Label>("cmd_o").Text);
	}

	[Fact]
	public void OutputCommandIsSentCheckedAndCleared()
	{
		Connect();
		Select("B-01-AAA");
		Assert.Equal("FREE", Get<Label>("cmd_o").Text);
		Get<NumericUpDown>("nud_o").Value = 3;
		// After the send the server holds only output 3 for this car.
		Assert.Equal(new[] { "Comanda cmo(3) a fost trimisa masinii B-01-AAA" }, Ui.Click(form, "xpButton4"));
		Assert.Equal(new[] { 3 }, fleet.Find("B-01-AAA").Outputs.Keys);
		// xpButton5 reads the command state back without a message box.
		Assert.Empty(Ui.Click(form, "xpButton5"));
		Assert.Equal("3:trimisa", Get<Label>("cmd_o").Text);
		// Only the start of this message is fixed, so it is matched by prefix.
		Assert.StartsWith("Acest O este deja comandat pe aceasta masina.", Ui.Click(form, "xpButton4").Single());
		Assert.Equal(new[] { "Comanda cmo(3) a fost anulata pentru masina B-01-AAA" }, Ui.Click(form, "xpButton6"));
		Assert.Empty(fleet.Find("B-01-AAA").Outputs);
		Ui.Click(form, "xpButton5");
		Assert.Equal("FREE", Get<Label>("cmd_o").Text);
	}

	[Fact]
	public void OutputCommandIsRefusedWhereItCannotGo()
	{
		Connect();
		// With no car selected, each of the three output buttons refuses.
		Assert.Equal(new[] { "Puteti trimite aceasta comanda la o masina si numai una bifata!" }, Ui.Click(form, "xpButton4"));
		Assert.Equal(new[] { "Trebuie sa aveti selectata o masina!" }, Ui.Click(form, "xpButton5"));
		Assert.Equal(new[] { "Trebuie sa aveti selectata o masina!" }, Ui.Click(form, "xpButton6"));
		Select("B-02-BBB");
		Assert.Equal(new[] { "Puteti trimite aceasta comanda doar la o masina on-line!" }, Ui.Click(form, "xpButton4"));
		Select("B-03-CCC");
		Assert.Equal(new[] { "Aceasta masina nu accepta comenzi la O-uri!" }, Ui.Click(form, "xpButton4"));
		Assert.Empty(fleet.Find("B-02-BBB").Outputs);
	}

	/// <summary>Opens the I/O rule dialog with the named button, fills it and presses SAVE.</summary>
	List<string> IoDialog(string button, Action<rules.ioruls> fill, Action<rules.ioruls> look = null)
	{
		// look runs before fill, so it sees the values the dialog opened with; SAVE is pressed
		// inside the dialog's own message loop, and Ui.Run closes the dialog afterwards.
		return Ui.Click(form, button, f =>
		{
			var d = (rules.ioruls)f;
			look?.Invoke(d);
			fill(d);
			Ui.Get<Button>(d, "xpButton13").PerformClick();
		});
	}

	[Fact]
	public void IoRulesAreGotEditedAndSet()
	{
		Connect();
		Assert.Equal(new[] { "Nu ati selectat in lista din dreapta nici o masina pentru a-i vizualiza regulile I/O!" }, Ui.Click(form, "io_get"));
		Select("B-01-AAA");
		Assert.Empty(Ui.Click(form, "io_get"));
		// io_get lists inputs in number order, then outputs.
		Assert.Equal(new[] { "1 I 0,,1,10,0", "2 I 2,0722111222,1,5,1", "1 O 1,1,30" }, IoList);
		// The added rule traces to 1,0722333444,1,20,0: Alarma unica gives type 1, the phone is
		// trimmed and io_tmp 20 is the fourth field.
		Assert.Empty(IoDialog("io_add", d => { d.io_nr.Value = 3; d.io_tip.Text = "Alarma unica"; d.io_tel.Text = " 0722333444 "; d.io_tmp.Value = 20; }));
		form.io_list.Items[2].Selected = true;
		string shown = null;
		// look captures what the edit dialog opened with, read from rule 1,1,30: output 1 of type
		// Activare, strel 1, time 30; the edit raises the time to 60.
		Assert.Empty(IoDialog("io_edit", d => d.io_tmp.Value = 60, d => shown = d.io_fel.Text + " " + d.io_nr.Value + " " + d.io_tip.Text + " " + d.io_strel.Text + " " + d.io_tmp.Value));
		Assert.Equal("O 1 Activare 1 30", shown);
		form.io_list.Items[0].Selected = true;
		// Removes input 1; the edited output keeps its place and the added input stays last.
		Assert.Empty(Ui.Click(form, "io_del"));
		Assert.Equal(new[] { "2 I 2,0722111222,1,5,1", "1 O 1,1,60", "3 I 1,0722333444,1,20,0" }, IoList);
		Assert.Equal(new[] { "Regulile I/O ale masinii B-01-AAA au fost salvate" }, Ui.Click(form, "io_set"));
		// After set the server holds exactly the form's lists, so input 1 is gone there too.
		Assert.Equal(new[] { "2,0722111222,1,5,1", "1,0722333444,1,20,0" }, fleet.Find("B-01-AAA").InputRules.Values);
		Assert.Equal(new[] { "1,1,60" }, fleet.Find("B-01-AAA").OutputRules.Values);
		Ui.Click(form, "io_get");
		// A fresh get reorders the list: inputs by number, then outputs.
		Assert.Equal(new[] { "2 I 2,0722111222,1,5,1", "3 I 1,0722333444,1,20,0", "1 O 1,1,60" }, IoList);
	}

	[Fact]
	public void IoSetSendsOnlyTheChangedListsAndOnlyForOnlineCars()
	{
		Connect();
		Select("B-01-AAA");
		Ui.Click(form, "io_get");
		// A set with nothing changed shows a different message than one that saves.
		Assert.Equal(new[] { "Regulile au fost setate" }, Ui.Click(form, "io_set"));
		form.io_list.Items[2].Selected = true;
		IoDialog("io_edit", d => d.io_strel.Text = "0");
		// Input 1 is removed on the server only; the form's input list is unchanged, so set does
		// not send it again, leaving just input 2, while the edited output list goes out as
		// 1,0,30.
		fleet.Find("B-01-AAA").InputRules.Remove(1);
		Ui.Click(form, "io_set");
		Assert.Equal(new[] { 2 }, fleet.Find("B-01-AAA").InputRules.Keys);
		Assert.Equal(new[] { "1,0,30" }, fleet.Find("B-01-AAA").OutputRules.Values);
		Select("B-02-BBB");
		Ui.Click(form, "io_get");
		// B-02-BBB is offline, so set is refused.
		Assert.Equal(new[] { "Noile reguli pentru I/O pot fi setate numai la masinile care sunt on-line in acest moment" }, Ui.Click(form, "io_set"));
	}

	[Fact]
	public void IoDialogRefusesRulesThatDoNotFit()
	{
		Connect();
		Select("B-01-AAA");
		Ui.Click(form, "io_get");
		// Each refused SAVE shows one message box and keeps the dialog open, so all saves happen
		// in the same dialog; the last one, input 4 with a 13-digit number, is the only one
		// accepted.
		var told = Ui.Click(form, "io_add", f =>
		{
			var d = (rules.ioruls)f;
			var save = Ui.Get<Button>(d, "xpButton13");
			// Watchdog is refused for the input the dialog starts with.
			d.io_tip.Text = "Watchdog";
			save.PerformClick();
			d.io_fel.Text = "O";
			d.io_tip.Text = "Clasic";
			save.PerformClick();
			d.io_fel.Text = "I";
			d.io_tip.Text = "Alarma unica";
			save.PerformClick();
			// A phone number given to a Clasic input is still checked for digits.
			d.io_tip.Text = "Clasic";
			d.io_tel.Text = "07a2";
			save.PerformClick();
			d.io_tip.Text = "Alarma dubla";
			d.io_tel.Text = "0722";
			d.io_poz.Text = "0";
			save.PerformClick();
			d.io_tip.Text = "Clasic";
			// Input 2 already exists in the list, so the number is refused even though the rule is
			// now valid.
			d.io_nr.Value = 2;
			save.PerformClick();
			d.io_nr.Value = 4;
			d.io_tel.Text = "0040722333444";
			save.PerformClick();
		});
		Assert.Equal(new[]
		{
			"Daca alegeti un I atunci felul acestuia trebuie sa fie \"Clasic\" sau \"Alarma unica\" sau \"Alarma dubla\"!",
			"Daca alegeti un O atunci felul acestuia trebuie sa fie \"Watchdog\" sau \"Activare\"!",
			"Daca alegeti un I ca alarma atunci trebuie neaparat sa introduceti si un numar de telefon",
			"Numarul de telefon trebuie sa contina doar cifre",
			"Daca alegeti un I ca alarma dubla atunci pozitia trebuie sa fie neaparat 1 sau 2",
			"I-ul 2 exista deja in lista",
		}, told);
		// Three rules from io_get plus the accepted one; Clasic becomes type 0 in the rule text.
		Assert.Equal(4, form.io_list.Items.Count);
		Assert.StartsWith("4 I 0,0040722333444,", IoList.Last());
	}

	[Fact]
	public void HelpButtonsShowTheirTexts()
	{
		Connect();
		var texts = new List<string>();
		foreach (string button in new[] { "AGPS", "DS", "IT", "DL", "PV", "PIN", "PUK", "IP", "PORT", "FP", "FPP", "UP" })
			Ui.Click(form, button, f => texts.Add(((rules.Help)f).mesaj.Text));
		// Twelve buttons must give twelve different texts, each starting with a tab; texts[0]
		// comes from AGPS and texts[6] from PUK.
		Assert.Equal(12, texts.Distinct().Count());
		Assert.All(texts, t => Assert.StartsWith("\t", t));
		Assert.Contains("intervalul la care sunt achizitionate pozitiile", texts[0]);
		Assert.Contains("PUK-ul cartelei", texts[6]);
	}
}
