/*
 * Covers first start: login form checks, sign-in by mobile number and OTP, the help slider on the
 * next start from the same data, a server that cannot be reached, and a wrong OTP. SignIn is the
 * helper the other test classes use: it types the mobile number and name, waits for the OTP screen
 * showing that number, then sends the server's code as an incoming SMS and waits for home.
 * ServerFixture gives each test class one Server and disposes it afterwards.
 */
using System;
using Xunit;

namespace Project9.Tests
{
    // J1-J3: the launcher, sign-in with mobile number and OTP, the help slider on the next start.
    public class StartTests : IClassFixture<ServerFixture>
    {
        readonly Server server;
        public StartTests(ServerFixture f) { server = f.Server; }

        /// <summary>
        /// Needs a device still on the login screen. The code comes from server.Otp for the same
        /// mobile number, so it always matches what the server expects.
        /// </summary>
        internal static void SignIn(Device phone, Server server, string mobile, string name)
        {
            phone.Do("type editTextMobileNumber " + mobile);
            phone.Do("type editTextName " + name);
            phone.Do("tap buttonLogin");
            Assert.Contains("id_txtMobileNumber TextView text=\"+ " + mobile + "\"", phone.WaitFor("activity: OTPActivity"));
            // The code is delivered as an SMS rather than typed, and sign-in must then reach
            // HomeActivity with no further input.
            phone.Do("sms COMMUNITY Your Registration OTP is : " + server.Otp(mobile));
            Assert.Contains("activity: HomeActivity", phone.WaitFor("activity: HomeActivity"));
        }

        [Fact]
        public void NewUserSignsInWithTheOtpAndTheNextStartShowsTheHelpSliderThenHome()
        {
            string data;
            using (var phone = new Device(server))
            {
                // A fresh device with no data directory starts on the login screen.
                Assert.Contains("activity: LoginActivity", phone.Screen);
                SignIn(phone, server, "9876500002", "Lakshmi");
                data = phone.DataDirectory;
            }
            // Starting again from the saved data directory skips login but shows the help slider
            // first.
            using (var again = new Device(server, data))
            {
                Assert.Contains("activity: HelpSliderActivity", again.Screen);
                Assert.Contains("activity: HomeActivity", again.Do("tap imgSkip"));
            }
        }

        /// <summary>
        /// Each row leaves the device on LoginActivity with an error on one field: empty mobile,
        /// letters, only five digits, or an empty name.
        /// </summary>
        [Theory]
        [InlineData("", "Ravi", "editTextMobileNumber EditText error=\"please enter mobile number\"")]
        [InlineData("98765abcde", "Ravi", "editTextMobileNumber EditText text=\"98765abcde\" error=\"please enter valid mobile number\"")]
        [InlineData("98765", "Ravi", "editTextMobileNumber EditText text=\"98765\" error=\"please enter valid mobile number\"")]
        [InlineData("9876500003", "", "editTextName EditText error=\"please enter name\"")]
        public void LoginFormRefusesWhatItCannotSend(string mobile, string name, string shown)
        {
            using var phone = new Device(server);
            phone.Do("type editTextMobileNumber " + mobile);
            phone.Do("type editTextName " + name);
            var screen = phone.Do("tap buttonLogin");
            Assert.Contains("activity: LoginActivity", screen);
            Assert.Contains(shown, screen);
        }

        [Fact]
        public void ACodeThatCannotBeSentClosesTheDialogAndSaysSo()
        {
            // The server is disposed before the device uses it, so the code request fails and the
            // login screen shows the connection message.
            var gone = new Server();
            gone.Dispose();
            using var phone = new Device(gone);
            phone.Do("type editTextMobileNumber 9876500001");
            phone.Do("type editTextName Ravi");
            phone.Do("tap buttonLogin");
            var screen = phone.WaitFor("Ohho");
            Assert.Contains("activity: LoginActivity", screen);
            Assert.Contains("lblText TextView text=\"Something went wrong. Please check your connection or try again\"", screen);
        }

        [Fact]
        public void WrongOtpIsRefusedAndTheUserStaysOnTheOtpScreen()
        {
            using var phone = new Device(server);
            phone.Do("type editTextMobileNumber 9876500001");
            phone.Do("type editTextName Ravi");
            phone.Do("tap buttonLogin");
            phone.WaitFor("activity: OTPActivity");
            string otp = server.Otp("9876500001");
            // Always sends a wrong code: if the server's OTP is "1111" the test types "2222",
            // otherwise "1111", which then differs from it.
            phone.Do("type Edit_yellow " + (otp == "1111" ? "2222" : "1111"));
            var screen = phone.Do("tap signin");
            // The refusal is awaited because it comes back from the server after the tap.
            screen = phone.WaitFor("Invalid credentials");
            Assert.Contains("Invalid credentials, Revalidate & Retry.", screen);
            Assert.Contains("activity: OTPActivity", screen);
        }
    }

    /// <summary>
    /// One instance per test class: it starts a Server when constructed and disposes it once the
    /// class's tests are done.
    /// </summary>
    public class ServerFixture : IDisposable
    {
        public readonly Server Server = new Server();
        public void Dispose() => Server.Dispose();
    }
}
