/*
 * Checks that each login form refuses a click until server, user and password are filled, one
 * field at a time, and that the load form refuses a blank password.
 */
using System.Windows.Forms;
using Xunit;

public class LoginTests
{
	static void Refused(Form form, string button)
	{
		// The using disposes the form the caller built, even when an assertion fails.
		using (form)
		{
			form.Show();
			var combo = Ui.Get<ComboBox>(form, "server");
			var user = Ui.Get<TextBox>(form, "user");
			var pass = Ui.Get<TextBox>(form, "pass");
			// The checks run in field order: each click must name only the first empty field, so
			// filling one field moves the message on to the next.
			Assert.Equal(new[] { "Nu ati ales nici un server" }, Ui.Click(form, button));
			combo.SelectedIndex = 0;
			Assert.Equal(new[] { "Nu ati introdus nici un user" }, Ui.Click(form, button));
			user.Text = "admin";
			Assert.Equal(new[] { "Nu ati introdus nici o parola" }, Ui.Click(form, button));
		}
	}

	[Fact]
	public void ListenRefusesIncompleteLogin()
	{
		// Makes a working folder with a server.txt current before the form is built.
		Ui.Folder(1);
		Refused(new listen.Form1(), "xpButton1");
	}

	[Fact]
	public void RulesRefusesIncompleteLogin()
	{
		Ui.Folder(1);
		Refused(new rules.Form1(), "xpButton1");
	}

	[Fact]
	public void SalesRefusesIncompleteLogin()
	{
		Ui.Folder(1);
		Refused(new sales.Form1(), "xpButton1");
	}

	[Fact]
	public void ChatRefusesIncompleteLogin()
	{
		Ui.Folder(1);
		Refused(new chat.Form1(), "xpButton1");
	}

	[Fact]
	public void LoadRefusesEmptyField()
	{
		using (var form = new load.FormAutentificare())
		{
			form.Show();
			Ui.Get<TextBox>(form, "textBoxServer").Text = "127.0.0.1";
			Ui.Get<TextBox>(form, "textBoxBaza").Text = "rapoarte";
			Ui.Get<TextBox>(form, "textBoxCont").Text = "load";
			Assert.Equal(new[] { "Some fields is not completed." }, Ui.Click(form, "buttonConectare"));
		}
	}
}
