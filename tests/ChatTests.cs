/*
 * Drives the chat client's main window, its dispatchers window and its form window against an
 * in-memory fleet server built from Data, and checks both what the windows show and the records
 * the server keeps. Every window a test opens is collected so that Dispose can close it. Tests set
 * up cases by changing the fleet's users, cars and records directly, then read the outcome from
 * those same records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class ChatTests : IDisposable
{
	/// <summary>
	/// ana (dispatcher 7) owns all three cars, ion (dispatcher 8) shares B-01-AAA, and dan has no
	/// dispatcher ('-'); B-02-BBB is the only offline car. The carmsg rows are out of time order,
	/// and no user here owns B-04-XXX, so the refresh test can check both sorting and filtering.
	/// </summary>
	const string Data = @"
user  ana  a1  1  7
user  ion  i1  5  8
user  dan  d1  5  -
car  B-01-AAA  0740000001  Y  N  p
car  B-02-BBB  0740000002  N  N  p
car  B-03-CCC  0740000003  Y  N  p
owner  ana  B-01-AAA
owner  ana  B-02-BBB
owner  ana  B-03-CCC
owner  ion  B-01-AAA
owner  dan  B-03-CCC
dispatcher  7  Dispecer Ana  *
dispatcher  8  Dispecer Ion  *
carmsg  B-01-AAA  2026-12-10 09:40:10  Descarcare terminata
carmsg  B-03-CCC  2026-12-10 08:05:30  Plec spre depozit
carmsg  B-01-AAA  2026-12-10 08:12:00  Am ajuns la client
carmsg  B-04-XXX  2026-12-10 08:00:00  Alta flota
";
	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets a fresh fleet.
	/// </summary>
	readonly FleetServer.Fleet fleet = Ui.Fleet(Data);
	/// <summary>
	/// Dispose runs even when an assertion fails midway, so every window opened here is still
	/// closed.
	/// </summary>
	readonly List<Form> forms = new List<Form>();

	public void Dispose()
	{
		// Each refresh timer is stopped before its window is disposed, and the server is stopped
		// only after all windows are gone, so no refresh is left running against a stopped server.
		foreach (Form f in forms)
		{
			(f as chat.Form1)?.RefreshTimer.Stop();
			(f as chat.dispecer)?.RefreshTimerD.Stop();
			f.Dispose();
		}
		fleet.Stop();
	}

	/// <summary>
	/// Logs in on the first server entry and requires a login with no message; the refresh timer is
	/// then stopped, so messages are read only when a test clicks or restarts the timer.
	/// </summary>
	chat.Form1 Connect(string user = "ana", string pass = "a1")
	{
		var form = new chat.Form1();
		forms.Add(form);
		form.Show();
		form.server.SelectedIndex = 0;
		form.user.Text = user;
		Ui.Get<TextBox>(form, "pass").Text = pass;
		Assert.Empty(Ui.Click(form, "xpButton1"));
		form.RefreshTimer.Stop();
		return form;
	}

	/// <summary>Opens the dispatchers window of a connected form; its timer is stopped, as the tests refresh by hand.</summary>
	chat.dispecer Dispatchers(chat.Form1 form)
	{
		Assert.Empty(Ui.Click(form, "dispeceri"));
		// The window is found among the open forms by its parinte; Single fails if this main
		// window has no dispatchers window open, or more than one.
		var window = Application.OpenForms.OfType<chat.dispecer>().Single(d => d.parinte == form);
		forms.Add(window);
		window.RefreshTimerD.Stop();
		return window;
	}

	/// <summary>
	/// Single fails if the car is missing or listed twice.
	/// </summary>
	static ListViewItem Row(chat.Form1 form, string car) => form.useri.Items.Cast<ListViewItem>().Single(i => i.Text == car);
	/// <summary>
	/// Drops empty lines and a trailing '\r', so a final line break adds no entry; "a\n\nb\n" gives
	/// a and b.
	/// </summary>
	static string[] Lines(RichTextBox box) => box.Text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.TrimEnd('\r')).ToArray();

	[Fact]
	public void ConnectListsTheCarsAndTheOtherDispatchers()
	{
		var form = Connect();
		// The expected order and states follow the data rows; B-02-BBB is the offline car.
		Assert.Equal(new[] { "B-01-AAA Y", "B-02-BBB N", "B-03-CCC Y" }, form.useri.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text));
		Assert.True(Ui.Get<Button>(form, "dispeceri").Visible);
		// iddisp and dispec come from ana's own dispatcher row, the one the stub's edisp.php marks
		// with 1. lstdisp leaves her out and lists only Ion, with the stub's own Host, because
		// both dispatcher rows give '*'.
		Assert.Equal("7", form.iddisp);
		Assert.Equal("Dispecer Ana", form.dispec);
		Assert.Equal(new[] { "Dispecer Ion " + fleet.Host + " 8" }, form.lstdisp.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text + " " + i.SubItems[2].Text));
		// dan's dispatcher is '-', for which edisp.php answers NU; the test expects the button to
		// be hidden and no dispatchers listed.
		var other = Connect("dan", "d1");
		Assert.False(Ui.Get<Button>(other, "dispeceri").Visible);
		Assert.Empty(other.lstdisp.Items);
	}

	[Fact]
	public void WrongPasswordShowsTheServersMessage()
	{
		var form = new chat.Form1();
		forms.Add(form);
		form.Show();
		form.server.SelectedIndex = 0;
		form.user.Text = "ana";
		Ui.Get<TextBox>(form, "pass").Text = "x";
		// The stub gives this text when no user matches both the name and the password.
		Assert.Equal(new[] { "Eroare: user sau parola gresita" }, Ui.Click(form, "xpButton1"));
	}

	[Fact]
	public void APasswordWithReservedCharactersLogsIn()
	{
		// Users[0] is ana, the first user row. In a query, '&' would split the field, '+' would
		// decode to a space and '%41' to 'A', so the login matches only if the client encodes the
		// password; the stub decodes it back with HttpUtility.ParseQueryString.
		fleet.Users[0].Password = "a&1+ %41";
		var form = Connect("ana", "a&1+ %41");
		Assert.Equal(3, form.useri.Items.Count);
		Assert.Equal("7", form.iddisp);
	}

	[Fact]
	public void SendGoesToTheCheckedOnlineCars()
	{
		var form = Connect();
		var text = Ui.Get<RichTextBox>(form, "mesaj");
		// An empty text is refused first. After that, B-02-BBB, which is checked but offline,
		// still counts as no online car.
		Assert.Equal(new[] { "Nu ati scris nimic" }, Ui.Click(form, "send"));
		text.Text = "Treceti pe la depozit";
		Row(form, "B-02-BBB").Checked = true;
		Assert.Equal(new[] { "Nu ati ales nici o masina on-line careia sa-i trimiteti textul" }, Ui.Click(form, "send"));
		Row(form, "B-01-AAA").Checked = true;
		Row(form, "B-03-CCC").Checked = true;
		// Only the checked cars that are online are sent. serial.php stores number, time, user and
		// text, hence m[0], m[2] and m[3].
		Assert.Equal(new[] { "Server-ul a raspuns:\r\nMesajul a fost trimis la: B-01-AAA, B-03-CCC" }, Ui.Click(form, "send"));
		Assert.Equal(new[] { "B-01-AAA ana Treceti pe la depozit", "B-03-CCC ana Treceti pe la depozit" }, fleet.Records["tocar"].Select(m => m[0] + " " + m[2] + " " + m[3]));
		// The sender's own message is echoed as [User<>time]: text.
		Assert.Matches(@"^\[User<>\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\]: Treceti pe la depozit$", Lines(Ui.Get<RichTextBox>(form, "discutie")).Single());
		// Reserved characters must reach the server exactly as typed.
		text.Text = "1+1 & 50%";
		Ui.Click(form, "send");
		Assert.Equal("1+1 & 50%", fleet.Records["tocar"].Last()[3]);
	}

	[Fact]
	public void TypingReplacesTheCharactersThatFrameMessages()
	{
		var form = Connect();
		var text = Ui.Get<RichTextBox>(form, "mesaj");
		text.Text = "a(b)[c];d&e\"f'g\r\nh";
		// mesaj_KeyUp is private, so the test calls it through reflection with a key event.
		typeof(chat.Form1).GetMethod("mesaj_KeyUp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(form, new object[] { text, new KeyEventArgs(Keys.H) });
		// The expected text turns round and square brackets into braces, ';' into a comma, '&'
		// into the word and, both quotes into a backtick, and drops the line break. The stub
		// frames read.php messages with [ ] and <>, and forms are sent as frm(…;…).
		Assert.Equal("a{b}{c},dande`f`gh", text.Text);
		Assert.Empty(Ui.Click(form, "clear"));
		Assert.Equal("", text.Text);
	}

	[Fact]
	public void RefreshShowsTheCarsNewMessagesInTimeOrder()
	{
		var form = Connect();
		var discussion = Ui.Get<RichTextBox>(form, "discutie");
		Assert.Empty(Ui.Click(form, "xpButton4"));
		// The messages are stored 09:40, 08:05, 08:12 but must show in time order. The B-04-XXX
		// message is left out because read.php keeps only the numbers sent in cars.
		Assert.Equal(new[]
		{
			"[B-03-CCC<>2026-12-10 08:05:30]: Plec spre depozit",
			"[B-01-AAA<>2026-12-10 08:12:00]: Am ajuns la client",
			"[B-01-AAA<>2026-12-10 09:40:10]: Descarcare terminata",
		}, Lines(discussion));
		// The stub's Newer needs a time strictly after ora, so nothing is new as long as the ora
		// sent is at or after 09:40:10.
		Assert.Equal(new[] { "Nici un mesaj nou" }, Ui.Click(form, "xpButton4"));
		// A row added straight to the records, later than all the others, must be the only one
		// appended.
		fleet.Records["carmsg"].Add(new[] { "B-03-CCC", "2026-12-10 10:00:00", "Am plecat" });
		Assert.Empty(Ui.Click(form, "xpButton4"));
		Assert.Equal("[B-03-CCC<>2026-12-10 10:00:00]: Am plecat", Lines(discussion).Last());
		Assert.Equal(4, Lines(discussion).Length);
	}

	[Fact]
	public void TheTimerRefreshesTheMessages()
	{
		var form = Connect();
		// Connect stopped the timer. With it restarted and no click, the three messages are
		// expected after Ui.Pump(4000).
		form.RefreshTimer.Start();
		Ui.Pump(4000);
		Assert.Equal(3, Lines(Ui.Get<RichTextBox>(form, "discutie")).Length);
	}

	[Fact]
	public void OnlineReadsTheStatesAgain()
	{
		var form = Connect();
		// The states change only on the server; the column must follow them after xpButton3.
		fleet.Find("B-01-AAA").Online = false;
		fleet.Find("B-02-BBB").Online = true;
		Assert.Equal(new[] { "OK" }, Ui.Click(form, "xpButton3"));
		Assert.Equal("N", Row(form, "B-01-AAA").SubItems[1].Text);
		Assert.Equal("Y", Row(form, "B-02-BBB").SubItems[1].Text);
	}

	[Fact]
	public void DispatchersExchangeMessages()
	{
		var ana = Dispatchers(Connect());
		var text = Ui.Get<RichTextBox>(ana, "mesaj");
		text.Text = "Buna ziua";
		// Nothing is checked yet. Ion is the only entry, because lstdisp leaves out ana's own
		// dispatcher.
		Assert.Equal(new[] { "Nu ati ales nici un dispecer caruia sa-i trimiteti textul" }, Ui.Click(ana, "send"));
		ana.lstdisp.Items[0].Checked = true;
		Assert.Equal(new[] { "Dispecer Ion a raspuns:\r\nMesaj primit de Dispecer Ion" }, Ui.Click(ana, "send"));
		// txttodisp.php stores sender, receiver, time and text; txtdisp.php logs id, user,
		// recipients, time and text. The time is skipped in both checks because it comes from the
		// clock.
		Assert.Equal(new[] { "7 8 Buna ziua" }, fleet.Records["dispmsg"].Select(m => m[0] + " " + m[1] + " " + m[3]));
		Assert.Equal(new[] { "7 ana 8 Buna ziua" }, fleet.Records["displog"].Select(m => m[0] + " " + m[1] + " " + m[2] + " " + m[4]));
		Assert.StartsWith("[Eu<>", Lines(ana.discutie).Single());

		var ion = Dispatchers(Connect("ion", "i1"));
		Assert.Empty(Ui.Click(ion, "xpButton4"));
		// readdisp.php keeps the messages addressed to 8 and names the sender from its dispatcher
		// row, hence Dispecer Ana.
		Assert.Matches(@"^\[Dispecer Ana<>[0-9: -]{19}\]: Buna ziua$", Lines(ion.discutie).Single());
		Assert.Equal(new[] { "Nici un mesaj nou" }, Ui.Click(ion, "xpButton4"));
		// These are dated 2099, so they come after any ora taken from the earlier message or from
		// today's clock.
		fleet.Records["dispmsg"].Add(new[] { "7", "8", "2099-01-01 00:00:00", "Din nou" });
		fleet.Records["dispmsg"].Add(new[] { "7", "8", "2099-01-01 00:00:01", "Si inca o data" });
		ion.RefreshTimerD.Start();
		Ui.Pump(4000);
		// Skip(1) passes over Buna ziua, which was read before.
		Assert.Equal(new[] { "[Dispecer Ana<>2099-01-01 00:00:00]: Din nou", "[Dispecer Ana<>2099-01-01 00:00:01]: Si inca o data" }, Lines(ion.discutie).Skip(1));
	}

	[Fact]
	public void ExitStopsTheDispatchersTimer()
	{
		var window = Dispatchers(Connect());
		window.RefreshTimerD.Start();
		// xpButton2 must close the window and leave its timer stopped.
		Assert.Empty(Ui.Click(window, "xpButton2"));
		Assert.True(window.IsDisposed);
		Assert.False(window.RefreshTimerD.Enabled);
	}

	[Fact]
	public void FormsAndMessagesKeepReservedCharacters()
	{
		var ana = Dispatchers(Connect());
		var ion = Dispatchers(Connect("ion", "i1"));
		Ui.Click(ana, "sendf", f =>
		{
			var form = (chat.Formular)f;
			form.cbxdisp.Text = "Dispecer Ion";
			form.nr_fisa.Text = "14";
			form.primeste.Text = "Ana & Maria";
			form.facutade.Text = "Pop+Ion";
			form.strada.Text = "Str. 50%";
			form.sendto.PerformClick();
		});
		string sent = fleet.Records["dispmsg"].Single()[3];
		// The fields are joined with ';' and must arrive unchanged, and the log must keep the same
		// text as the message.
		Assert.Contains(";Ana & Maria;Pop+Ion;Str. 50%;", sent);
		Assert.Equal(sent, fleet.Records["displog"].Single()[4]);
		Ui.Click(ion, "xpButton4");
		ion.lstformulare.Items[0].Selected = true;
		Ui.Handler(ion, "lstformulare_DoubleClick", f =>
		{
			var form = (chat.Formular)f;
			form.modrezolvare.Text = "Apa & nisip";
			form.replay.PerformClick();
		});
		// The answer's frame closes with ')' straight after the solution field.
		Assert.EndsWith(";Apa & nisip)", fleet.Records["dispmsg"].Last()[3]);
		// A plain message from ion to ana, the only dispatcher in his list.
		Ui.Get<RichTextBox>(ion, "mesaj").Text = "1+1 & 50%";
		ion.lstdisp.Items[0].Checked = true;
		Ui.Click(ion, "send");
		Assert.Equal("1+1 & 50%", fleet.Records["dispmsg"].Last()[3]);
	}

	/// <summary>The fields of a form as they show, nr_fisa to modrezolvare.</summary>
	static string Fields(chat.Formular f) => string.Join("|", new Control[] { f.nr_fisa, f.primeste, f.facutade, f.strada, f.nr, f.sector, f.problema, f.modrezolvare }.Select(c => c.Text));

	[Fact]
	public void FormsAreSentAnsweredAndViewed()
	{
		var ana = Dispatchers(Connect());
		var ion = Dispatchers(Connect("ion", "i1"));
		// Three sends in one window: without a form number, with ';' in the street (the character
		// that separates the fields in frm(0;12;…)), and a full one.
		var told = Ui.Click(ana, "sendf", f =>
		{
			var form = (chat.Formular)f;
			// groupBox1 shows the sender as user/dispatcher name.
			Assert.Equal("ana/Dispecer Ana", form.groupBox1.Text);
			form.cbxdisp.Text = "Dispecer Ion";
			form.sendto.PerformClick();
			form.nr_fisa.Text = "12";
			form.primeste.Text = "Ana";
			form.facutade.Text = "Vasile Pop";
			form.strada.Text = "Str. Lunga; 3";
			form.sendto.PerformClick();
			form.strada.Text = "Str. Lunga";
			form.nr.Text = "3";
			form.sector.Text = "2";
			form.problema.Text = "Alarma la depozit";
			form.sendto.PerformClick();
		});
		Assert.Equal(new[] { "Nu ati trecut nici un numar de fisa!", "Denumirea strazii nu poate contine caracterul `;`!", "Dispecer Ion a raspuns:\r\nMesaj primit de Dispecer Ion" }, told);
		// Only the third send reaches the server.
		Assert.StartsWith("frm(0;12;", fleet.Records["dispmsg"].Single()[3]);
		Assert.Equal("[Eu<>", Lines(ana.discutie).Single().Substring(0, 5));

		Assert.Empty(Ui.Click(ion, "xpButton4"));
		// ion sees the form as Formular and its number. It is listed with the sender and receiver
		// ids and names, and its column 6 reads 0.
		Assert.EndsWith("]: Formular: 12", Lines(ion.discutie).Single());
		var received = ion.lstformulare.Items.Cast<ListViewItem>().Single();
		Assert.Equal(new[] { "7", "8", "Dispecer Ana", "Dispecer Ion", "0" }, new[] { 0, 1, 2, 3, 6 }.Select(i => received.SubItems[i].Text));
		received.Selected = true;
		// A received form opens read-only except for the answer. replay without a solution is
		// refused, the second replay sends the answer to ana, and a third reports that it was
		// already solved.
		told = Ui.Handler(ion, "lstformulare_DoubleClick", f =>
		{
			var form = (chat.Formular)f;
			Assert.Equal("12|Ana|Vasile Pop|Str. Lunga|3|2|Alarma la depozit|", Fields(form));
			Assert.False(form.groupBox1.Enabled);
			Assert.False(form.sendto.Enabled);
			Assert.True(form.replay.Enabled);
			form.replay.PerformClick();
			form.modrezolvare.Text = "Echipaj trimis";
			form.replay.PerformClick();
			form.replay.PerformClick();
		});
		Assert.Equal(new[] { "Nu ati trecut nimic la modul de rezolvare!", "Dispecer Ana a raspuns:\r\nMesaj primit de Dispecer Ana", "Aceasta alarma a fost deja rezolvata!" }, told);

		// ana now holds two rows: her own form, with 0 in column 6, and Ion's answer, with 1.
		Assert.Empty(Ui.Click(ana, "xpButton4"));
		var answer = ana.lstformulare.Items.Cast<ListViewItem>().Single(i => i.SubItems[6].Text == "1");
		answer.Selected = true;
		Ui.Handler(ana, "lstformulare_DoubleClick", f =>
		{
			var form = (chat.Formular)f;
			Assert.Equal("12|Ana|Vasile Pop|Str. Lunga|3|2|Alarma la depozit|Echipaj trimis", Fields(form));
			// The answer opens with the solution filled in and nothing left to edit.
			Assert.False(form.groupBox2.Enabled);
			Assert.False(form.replay.Enabled);
		});

		// The answer is deselected so that the double click opens only her own form.
		answer.Selected = false;
		var own = ana.lstformulare.Items.Cast<ListViewItem>().Single(i => i.SubItems[6].Text == "0");
		own.Selected = true;
		// Her own form opens editable. Choosing entry 1 of cbxdisp names Ion in groupBox2; entry 0
		// gives Rezolvare locala and hides sendto.
		Ui.Handler(ana, "lstformulare_DoubleClick", f =>
		{
			var form = (chat.Formular)f;
			Assert.Equal("12|Ana|Vasile Pop|Str. Lunga|3|2|Alarma la depozit|", Fields(form));
			Assert.True(form.groupBox1.Enabled);
			Assert.True(form.sendto.Enabled);
			form.cbxdisp.SelectedIndex = 1;
			Assert.Equal("Dispecer Ion", form.groupBox2.Text);
			form.cbxdisp.SelectedIndex = 0;
			Assert.Equal("Rezolvare locala", form.groupBox2.Text);
			Assert.False(form.sendto.Visible);
		});
	}
}
