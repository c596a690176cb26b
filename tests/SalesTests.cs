/*
 * Drives the sales form against a fleet server loaded with firms, groups, subgroups, cars and
 * sales, logged in as the first user, who owns three of the four cars. Connect logs in, Choose and
 * Range set the group, subgroup, car and date filters, and get12 fills lst_vanzari, which the
 * Sales property flattens to one string per sale. Choosing a group refills the subgroup and car
 * lists, so tests choose a group before a subgroup or car.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class SalesTests : IDisposable
{
	/// <summary>
	/// Group lines give id, name and firm; groupsub ties groups to subgroups and subcar ties
	/// subgroups to cars, with B-01-AAA in two subgroups. Sale texts separate their lines with
	/// &lt;br&gt;.
	/// </summary>
	const string Data = @"
user  ana  a1  1  -
user  bob  b1  1  -
car  B-01-AAA  0740000001  Y  N  p
car  B-02-BBB  0740000002  N  N  p
car  B-03-CCC  0740000003  Y  N  p
car  B-04-DDD  0740000004  Y  N  p
owner  ana  B-01-AAA
owner  ana  B-02-BBB
owner  ana  B-03-CCC
owner  bob  B-04-DDD
firm  1  SC Alfa SRL
firm  2  SC Beta SRL
group  1  Distributie  1
group  2  Service  1
group  3  Altii  2
subgroup  10  Nord
subgroup  11  Sud
subgroup  20  Atelier
subgroup  30  Bob
groupsub  1  10
groupsub  1  11
groupsub  2  20
groupsub  3  30
subcar  10  B-01-AAA
subcar  11  B-02-BBB
subcar  20  B-03-CCC
subcar  20  B-01-AAA
subcar  30  B-04-DDD
sale  B-02-BBB  2026-11-03 11:00:00  Client Doi<br>Paine 5 buc  44.40,26.05
sale  B-01-AAA  2026-11-02 09:30:00  Client Unu<br>Apa 10 buc<br>Suc 2 buc  44.43,26.10
sale  B-03-CCC  2026-11-04 12:00:00  Client Trei<br>Ulei 1 buc  44.45,26.15
sale  B-01-AAA  2026-10-01 08:00:00  Client Vechi<br>Apa 1 buc  44.43,26.10
sale  B-04-DDD  2026-11-02 10:00:00  Client Bob<br>X 1 buc  44.00,26.00
";
	readonly FleetServer.Fleet fleet = Ui.Fleet(Data);
	readonly sales.Form1 form = new sales.Form1();

	public void Dispose()
	{
		form.Dispose();
		fleet.Stop();
	}

	T Get<T>(string name) => Ui.Get<T>(form, name);
	static string[] Texts(ComboBox c) => c.Items.Cast<object>().Select(o => o.ToString()).ToArray();
	ListViewItem Row(string car) => Get<ListView>("useri").Items.Cast<ListViewItem>().Single(i => i.Text == car);
	/// <summary>
	/// Joins a sale row's columns with |: car, time, first text line, all lines joined by ;,
	/// position.
	/// </summary>
	string[] Sales => Get<ListView>("lst_vanzari").Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();

	void Connect(string pass = "a1")
	{
		form.Show();
		form.server.SelectedIndex = 0;
		form.user.Text = "ana";
		Get<TextBox>("pass").Text = pass;
		Assert.Empty(Ui.Click(form, "xpButton1"));
	}

	void Choose(string combo, string text)
	{
		var c = Get<ComboBox>(combo);
		// A text the combo lacks gives index -1, which clears the selection.
		c.SelectedIndex = Array.IndexOf(Texts(c), text);
	}

	void Range(DateTime from, DateTime to)
	{
		Get<DateTimePicker>("from12").Value = from;
		Get<DateTimePicker>("to12").Value = to;
	}

	[Fact]
	public void ConnectListsTheCarsAndTheGroups()
	{
		Connect();
		Assert.Equal(new[] { "B-01-AAA", "B-02-BBB", "B-03-CCC" }, Get<ListView>("useri").Items.Cast<ListViewItem>().Select(i => i.Text));
		Assert.Equal(new[] { "Y", "N", "Y" }, Get<ListView>("useri").Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
		// Group 3, whose only car belongs to the other user, is left out; Toate ends each list and
		// is chosen at start.
		Assert.Equal(new[] { "Distributie", "Service", "Toate" }, Texts(Get<ComboBox>("grup12")));
		Assert.Equal("Toate", Get<ComboBox>("grup12").Text);
		// With Toate as group the subgroup list holds only Toate.
		Assert.Equal(new[] { "Toate" }, Texts(Get<ComboBox>("subgrup12")));
		Assert.Equal(new[] { "B-01-AAA", "B-02-BBB", "B-03-CCC", "Toate" }, Texts(Get<ComboBox>("car12")));
	}

	[Fact]
	public void WrongPasswordShowsTheServersMessage()
	{
		form.Show();
		form.server.SelectedIndex = 0;
		form.user.Text = "ana";
		Get<TextBox>("pass").Text = "x";
		Assert.Equal(new[] { "Eroare: user sau parola gresita" }, Ui.Click(form, "xpButton1"));
	}

	[Fact]
	public void ChoosingAGroupAndASubgroupNarrowsTheLists()
	{
		Connect();
		Choose("grup12", "Distributie");
		Assert.Equal(new[] { "Nord", "Sud", "Toate" }, Texts(Get<ComboBox>("subgrup12")));
		Assert.Equal(new[] { "B-01-AAA", "B-02-BBB", "Toate" }, Texts(Get<ComboBox>("car12")));
		Choose("subgrup12", "Sud");
		Assert.Equal(new[] { "B-02-BBB", "Toate" }, Texts(Get<ComboBox>("car12")));
		Choose("grup12", "Service");
		Assert.Equal(new[] { "Atelier", "Toate" }, Texts(Get<ComboBox>("subgrup12")));
		// Cars follow the subcar order, so B-03-CCC comes before B-01-AAA under Atelier.
		Assert.Equal(new[] { "B-03-CCC", "B-01-AAA", "Toate" }, Texts(Get<ComboBox>("car12")));
		Choose("grup12", "Toate");
		Assert.Equal(new[] { "Toate" }, Texts(Get<ComboBox>("subgrup12")));
		Assert.Equal(new[] { "B-01-AAA", "B-02-BBB", "B-03-CCC", "Toate" }, Texts(Get<ComboBox>("car12")));
	}

	[Fact]
	public void GetListsTheSalesOfTheSelectionAndDates()
	{
		Connect();
		Range(new DateTime(2026, 11, 1), new DateTime(2026, 11, 30, 23, 59, 59));
		Assert.Empty(Ui.Click(form, "get12"));
		// Only sales of the user's cars inside the range appear, so the older sale of B-01-AAA and
		// the other user's sale are left out; the <br> lines fill the third and fourth columns.
		Assert.Equal(new[]
		{
			"B-01-AAA|2026-11-02 09:30:00|Client Unu|Client Unu;Apa 10 buc;Suc 2 buc|44.43,26.10",
			"B-02-BBB|2026-11-03 11:00:00|Client Doi|Client Doi;Paine 5 buc|44.40,26.05",
			"B-03-CCC|2026-11-04 12:00:00|Client Trei|Client Trei;Ulei 1 buc|44.45,26.15",
		}, Sales);
		Choose("grup12", "Distributie");
		Ui.Click(form, "get12");
		Assert.Equal(new[] { "B-01-AAA", "B-02-BBB" }, Sales.Select(s => s.Split('|')[0]));
		Choose("subgrup12", "Nord");
		Ui.Click(form, "get12");
		Assert.Equal(new[] { "B-01-AAA" }, Sales.Select(s => s.Split('|')[0]));
		Choose("grup12", "Service");
		// Choosing car B-03-CCC narrows the Service group to that car's own sale.
		Choose("car12", "B-03-CCC");
		Ui.Click(form, "get12");
		Assert.Equal(new[] { "B-03-CCC" }, Sales.Select(s => s.Split('|')[0]));
		Range(new DateTime(2026, 9, 1), new DateTime(2026, 11, 3));
		Choose("grup12", "Toate");
		Choose("car12", "B-01-AAA");
		Ui.Click(form, "get12");
		// Both sales of B-01-AAA fall in this wider range; sorting keeps the check independent of
		// list order.
		Assert.Equal(new[] { "2026-10-01 08:00:00", "2026-11-02 09:30:00" }, Sales.Select(s => s.Split('|')[1]).OrderBy(d => d));
		Range(new DateTime(2025, 1, 1), new DateTime(2025, 1, 2));
		// An empty range shows no message box and clears the list.
		Assert.Empty(Ui.Click(form, "get12"));
		Assert.Empty(Sales);
	}

	[Fact]
	public void APasswordWithReservedCharactersLogsInAndGets()
	{
		fleet.Users[0].Password = "a&1+ %41";
		Connect("a&1+ %41");
		Range(new DateTime(2026, 11, 4), new DateTime(2026, 11, 30));
		Assert.Empty(Ui.Click(form, "get12"));
		Assert.Equal(new[] { "B-03-CCC" }, Sales.Select(s => s.Split('|')[0]));
	}

	[Fact]
	public void ASalesDetailsAreShown()
	{
		Connect();
		Range(new DateTime(2026, 11, 1), new DateTime(2026, 11, 30));
		Ui.Click(form, "get12");
		var list = Get<ListView>("lst_vanzari");
		Assert.Equal(new[] { "Nu aveti nici o vanzare bifata pentru a fi vizualizata" }, Ui.Click(form, "xpButton4"));
		list.Items[0].Selected = true;
		// The detail joins the sale's lines with a line break and five spaces.
		Assert.Equal(new[] { "Client Unu\r\n     Apa 10 buc\r\n     Suc 2 buc" }, Ui.Handler(form, "lst_vanzari_DoubleClick"));
		list.Items[1].Checked = true;
		// xpButton4 shows the checked sale, not the selected one.
		Assert.Equal(new[] { "Client Doi\r\n     Paine 5 buc" }, Ui.Click(form, "xpButton4"));
	}

	[Fact]
	public void OnlineReadsTheStatesAgain()
	{
		Connect();
		fleet.Find("B-01-AAA").Online = false;
		fleet.Find("B-02-BBB").Online = true;
		// xpButton3 rereads the online states and reports OK.
		Assert.Equal(new[] { "OK" }, Ui.Click(form, "xpButton3"));
		Assert.Equal("N", Row("B-01-AAA").SubItems[1].Text);
		Assert.Equal("Y", Row("B-02-BBB").SubItems[1].Text);
	}
}
