/*
 * Runs the app end to end through the login and account-creation forms. Start, SignIn, Stored and
 * Type come from ProgramTests through the using static directive. A UiDriver gets When handlers
 * for forms and WhenMessage handlers for message boxes, registered in the order those windows are
 * expected to appear. Start returns the program's output text, and server calls are counted in it
 * by their InvokeFunction entries. Seen records the forms that were shown.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using ObviRex.Cupcake;
using Xunit;
using static Cupcake.Tests.ProgramTests;

namespace Cupcake.Tests
{
    public class LoginTests
    {
        private static int Calls(string output, string function)
        {
            // The space after the function name stops a name from also matching longer function
            // names that begin with it.
            return Regex.Matches(output, "InvokeFunction " + function + " ").Count;
        }

        private static void NewAccount(Login login, string email)
        {
            // Ticking newAccount and pressing F2 with the typed email and a fixed password leads
            // to the CreateAccount form.
            UiDriver.Field<CheckBox>(login, "newAccount").Checked = true;
            Type(login, email, "secret9", Keys.F2);
        }

        private static void Nickname(CreateAccount form, string nickname, Keys key)
        {
            UiDriver.Field<TextBox>(form, "nickname").Text = nickname;
            UiDriver.Press(form, key);
        }

        [Fact]
        public void LoginSignsInStoresTheAccountAndFillsInTheEmailNextTime()
        {
            // After signing in, the account email and nickname must be stored before Main exits.
            Start(SignIn().When<Main>(main =>
            {
                Assert.Equal("ann@example.org", Stored(Statics.UserNameValueName));
                Assert.Equal("Annie1", Stored(Statics.UserNickeName));
                UiDriver.Click(main, "exitMenuItem");
            }));
            // A second run must prefill the stored email and mask the password. Pressing F1 then
            // leaves without reaching Main.
            UiDriver again = new UiDriver().When<Login>(login =>
            {
                Assert.Equal("ann@example.org", UiDriver.Field<TextBox>(login, "emailAddress").Text);
                Assert.Equal('*', UiDriver.Field<TextBox>(login, "password").PasswordChar);
                UiDriver.Press(login, Keys.F1);
            });
            Start(again, false);
            Assert.DoesNotContain("Main", again.Seen);
        }

        [Fact]
        public void LoginRefusesEmptyOrBlankFieldsAndUnknownCredentials()
        {
            int shown = 0;
            UiDriver driver = new UiDriver().AcceptEula();
            // Six refused pairs: empty fields, blank fields, an unknown user and a password
            // differing only in case. Each shows LoginError.
            foreach (string[] fields in new[] { new[] { "", "" }, new[] { "ann@example.org", "" }, new[] { " \t", "secret" }, new[] { "ann@example.org", "  " },
                new[] { "bob@example.org", "secret" }, new[] { "ann@example.org", "Secret" } })
            {
                driver.When<Login>(login => Type(login, fields[0], fields[1], Keys.F2))
                    .WhenMessage("Error", text => { Assert.Equal(Statics.LoginError, text); shown++; });
            }
            string output = Start(driver.When<Login>(login => UiDriver.Press(login, Keys.F1)));
            Assert.DoesNotContain("Main", driver.Seen);
            Assert.Equal(6, shown);
            // Only two Login calls reach the server, so the four empty or blank cases are refused
            // before any call.
            Assert.Equal(2, Calls(output, "Login"));
            Assert.Null(Stored(Statics.UserNameValueName));
            Assert.False(Login.isLoginOK);
        }

        [Fact]
        public void CreateAccountSignsTheNewPlayerIn()
        {
            string text = null;
            string output = Start(new UiDriver().AcceptEula()
                .When<Login>(login => NewAccount(login, "new@example.org"))
                .When<CreateAccount>(form =>
                {
                    // The CreateAccount form receives the email and password typed on the Login
                    // form.
                    Assert.Equal("new@example.org secret9", form.Email + " " + form.Password);
                    Assert.Equal('*', UiDriver.Field<TextBox>(form, "password").PasswordChar);
                    Nickname(form, "Newbie", Keys.F2);
                })
                .WhenMessage(Statics.ApplicationTitle, message => text = message)
                .When<Main>(main =>
                {
                    Assert.Equal("Newbie", Login.userNickName);
                    Assert.Equal("Newbie", Stored(Statics.UserNickeName));
                    Assert.Equal("new@example.org", Stored(Statics.UserNameValueName));
                    UiDriver.Click(main, "exitMenuItem");
                }));
            // Success is announced before Main appears, after exactly one CreateAccount call.
            Assert.Equal(Statics.AccountCreationSuccessful, text);
            Assert.Equal(1, Calls(output, "CreateAccount"));
        }

        [Fact]
        public void CreateAccountShowsRuleAndServerRefusalsAndCancelReturnsToLogin()
        {
            string[] texts = new string[2];
            UiDriver driver = new UiDriver().AcceptEula()
                .When<Login>(login => NewAccount(login, "ann@example.org"))
                .When<CreateAccount>(form => Nickname(form, " Anna ", Keys.F2))
                .WhenMessage(Statics.ApplicationTitle, message => texts[0] = message)
                .When<CreateAccount>(form => Nickname(form, "Annabel", Keys.F2))
                .WhenMessage(Statics.ApplicationTitle, message => texts[1] = message)
                .When<CreateAccount>(form =>
                {
                    // F1 cancels back to Login. The login email must still show the original
                    // address, not the one edited on this form.
                    form.Email = "other@example.org";
                    UiDriver.Press(form, Keys.F1);
                })
                .When<Login>(login =>
                {
                    Assert.Equal("ann@example.org", UiDriver.Field<TextBox>(login, "emailAddress").Text);
                    UiDriver.Press(login, Keys.F1);
                });
            string output = Start(driver);
            Assert.Equal(new[] { Statics.NicknameTooShortMsg, Statics.AccountCreationFailed + "Err: e-mail already registered" }, texts);
            Assert.Equal(1, Calls(output, "CreateAccount"));
            Assert.DoesNotContain("Main", driver.Seen);
            Assert.Null(Stored(Statics.UserNameValueName));
        }

        [Fact]
        public void CreateAccountRulesCheckEmailNicknameAndPasswordInOrder()
        {
            // CheckFields returns null for valid input, or else the message for the first failing
            // field. Nicknames must be 5 to 12 characters: 4 is too short and 13 too long.
            // Passwords need at least 6 characters.
            Func<string, string, string, string> check = CreateAccount.CheckFields;
            Assert.Null(check("ann@example.org", "Annie", "secret"));
            Assert.Null(check("a@bc.d", "Twelve_chars", "123456"));
            // Each address is rejected for being empty, or for lacking an @, a local part, a
            // dotted domain or a domain label. An address ending in a dot is rejected too.
            foreach (string email in new[] { "", "annexample.org", "@example.org", "ann@example", "ann.x@example", "ann@.org", "ann@example.org." })
            {
                Assert.True(Statics.InvalidEmailMsg == check(email, "Annie", "secret"), email);
            }
            Assert.Equal(Statics.NicknameTooShortMsg, check("ann@example.org", "Anni", "secret"));
            Assert.Equal(Statics.NicknameTooLongMsg, check("ann@example.org", "Thirteen_char", "secret"));
            Assert.Equal(Statics.PasswordTooShortMsg, check("ann@example.org", "Annie", "12345"));
            // With all three fields bad, the email is reported first. With a good email, the
            // nickname is reported before the password.
            Assert.Equal(Statics.InvalidEmailMsg, check("ann", "A", "1"));
            Assert.Equal(Statics.NicknameTooShortMsg, check("ann@example.org", "A", "1"));
        }
    }
}
