/*
 * Exercises the client form end to end over real loopback sockets, reading its private controls
 * and thread through reflection. Each test builds a byte stream with Frame, Header and Join, hands
 * it to Serve, fills the address fields and clicks Connect, then pumps messages with WaitFor until
 * the list, the buttons or the data files reach the expected state. The constructor and Dispose
 * share the fresh working folder and the open form, and Dispose waits for the communication thread
 * before it deletes the folder. The last test instead starts the built executable as its own
 * process and drives it with xdotool.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DcnSwSmdExample;
using Xunit;

namespace DCN_SWSMD_Client.Tests
{
    // Drives the form as a user does, against loopback servers only; every test runs in its own
    // working folder, since the client writes its .data files there.
    public class ClientTests : IDisposable
    {
        /// <summary>
        /// The N format gives 32 hex digits without dashes, so each test object gets a folder name
        /// no other test can share.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "dcn-test-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the directory as it
        /// was before the constructor moves into _folder.
        /// </summary>
        private readonly string _oldDirectory = Environment.CurrentDirectory;
        private readonly DcnSwSmdExample.DCN_SWSMD_Client _form = new DcnSwSmdExample.DCN_SWSMD_Client();

        public ClientTests()
        {
            Directory.CreateDirectory(_folder);
            Environment.CurrentDirectory = _folder;
            // Showing the form creates its window handle, which the form's Invoke calls from
            // another thread need.
            _form.Show();
        }

        public void Dispose()
        {
            _form.Close();
            // The thread field is null if Connect never started one, so the null check lets
            // Dispose run after tests that never connected.
            Get<Thread>("_communicationThread")?.Join(5000);
            Environment.CurrentDirectory = _oldDirectory;
            Directory.Delete(_folder, true);
        }

        private T Get<T>(string name)
        {
            // A renamed field makes GetField return null, so the test fails with a
            // NullReferenceException rather than a failed assertion.
            return (T)typeof(DcnSwSmdExample.DCN_SWSMD_Client).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_form);
        }

        private ListBox.ObjectCollection Lines
        {
            get { return Get<ListBox>("_lbReceivedActivities").Items; }
        }

        private bool ConnectedState
        {
            // All three conditions must hold, so a form that is only half switched over does not
            // count as connected.
            get { return !Get<Button>("_buttonConnect").Enabled && Get<Button>("_buttonDisconnect").Enabled && !Get<GroupBox>("_gbServerConnectionSettings").Enabled; }
        }

        // Pumps the form's messages, since the communication thread reaches the list through Invoke.
        private void WaitFor(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Gives up after 10 seconds, and the final assertion then fails the test instead of
            // letting it hang.
            while (!condition() && watch.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(condition());
        }

        private void Connect(string ip, int port)
        {
            Get<IPAddressControl>("_tbIpAddress").Text = ip;
            Get<NumericUpDown>("_nudPortNumber").Value = port;
            Get<Button>("_buttonConnect").PerformClick();
        }

        /// <summary>
        /// Wire format: a 4-byte topic, a 4-byte payload length in host byte order, then the UTF-16
        /// payload; Frame(4, "&lt;p/&gt;") is 8 header bytes plus 8 payload bytes, with 8 in the
        /// length field.
        /// </summary>
        private static byte[] Frame(int topic, string payload)
        {
            byte[] data = Encoding.Unicode.GetBytes(payload);
            return Join(Header(topic, data.Length), data);
        }

        private static byte[] Header(int topic, int length)
        {
            return Join(BitConverter.GetBytes(topic), BitConverter.GetBytes(length));
        }

        private static byte[] Join(params byte[][] parts)
        {
            return parts.SelectMany(part => part).ToArray();
        }

        // A loopback server for one client: sends the bytes, then closes at once or waits for the
        // client to close. Returns its port.
        private static int Serve(byte[] data, bool close)
        {
            // Port 0 lets the system pick a free port, which is read back once the listener has
            // started.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Thread server = new Thread(() =>
            {
                using (Socket client = listener.AcceptSocket())
                {
                    // Stopping right after the first accept leaves room for only one client per
                    // server.
                    listener.Stop();
                    client.Send(data);
                    try
                    {
                        // When close is true the loop is skipped and disposing the socket closes
                        // it at once; a reset by the client is ignored.
                        while (!close && client.Receive(new byte[1]) > 0)
                        {
                        }
                    }
                    catch (SocketException)
                    {
                    }
                }
            });
            server.IsBackground = true;
            server.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        [Fact]
        public void StartShowsTheDisconnectedWindow()
        {
            Assert.Equal("DCN-SWSMD Client", _form.Text);
            Assert.True(Get<Button>("_buttonConnect").Enabled);
            Assert.False(Get<Button>("_buttonDisconnect").Enabled);
            NumericUpDown port = Get<NumericUpDown>("_nudPortNumber");
            // Checks the default port, minimum and maximum together.
            Assert.Equal(new decimal[] { 20000, 1, 65535 }, new decimal[] { port.Value, port.Minimum, port.Maximum });
            Assert.Empty(Lines);
        }

        [Fact]
        public void ConnectAndDisconnectSwitchTheButtonsAndKeepTheList()
        {
            // A leftover voting.data from before must be gone once the connection is up.
            File.WriteAllText("voting.data", "old");
            Connect("127.0.0.1", Serve(Frame(4, "<p/>"), false));
            WaitFor(() => ConnectedState && Lines.Count == 1);
            Assert.False(File.Exists("voting.data"));

            Get<Button>("_buttonDisconnect").PerformClick();
            WaitFor(() => Get<Button>("_buttonConnect").Enabled);
            Assert.False(Get<Button>("_buttonDisconnect").Enabled);
            Assert.True(Get<GroupBox>("_gbServerConnectionSettings").Enabled);
            Assert.Equal("ParticipantActivity received", Lines[0]);
        }

        [Fact]
        public void ConnectMistakesAreShownAndTheButtonsStay()
        {
            // An empty address field cannot be parsed, so only the list changes.
            Connect("", 20000);
            WaitFor(() => Lines.Count == 1);
            Assert.Equal("Exception occurred: An invalid IP address was specified.", Lines[0]);

            // Takes a free port and stops listening on it, so the connect attempt that follows
            // gets a socket error.
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            int port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            Connect("127.0.0.1", port);
            WaitFor(() => Lines.Count == 2);
            Assert.StartsWith("SocketException: ", (string)Lines[1]);
            Assert.True(Get<Button>("_buttonConnect").Enabled);
            Assert.False(Get<Button>("_buttonDisconnect").Enabled);
        }

        [Fact]
        public void ActivitiesOfEveryTopicAreListedAndWritten()
        {
            string system = "<?xml version=\"1.0\" encoding=\"utf-8\"?><SystemActivity Version=\"1\" TimeStamp=\"2026-12-13T10:30:00\" Topic=\"System\" Type=\"VotingStarted\" />";
            // Covers topics 0 to 7, with topic 6 sent twice to check that its file is appended to
            // rather than overwritten.
            byte[] data = Join(Frame(0, system), Frame(6, "<v1/>"), Frame(6, "<v2/>"), Frame(2, "<s/>"),
                Frame(1, "<m/>"), Frame(5, "<seat/>"), Frame(3, "<d/>"), Frame(4, "<p/>"), Frame(7, "<x/>"));
            Connect("127.0.0.1", Serve(data, false));
            WaitFor(() => Lines.Count == 9);

            // A system activity is shown from its XML fields as the short time of its TimeStamp
            // plus Topic\Type; every other topic gets a fixed line.
            Assert.Equal(new object[] {
                new DateTime(2026, 12, 13, 10, 30, 0).ToShortTimeString() + " : System\\VotingStarted Data: ",
                "VotingActivity received", "VotingActivity received", "SessionActivity received", "MeetingActivity received",
                "SeatActivity received", "DiscussionActivity received", "ParticipantActivity received", "Unknown activity received" }, Lines.Cast<object>());
            string nl = Environment.NewLine;
            Assert.Equal("<v1/>" + nl + "<v2/>" + nl, File.ReadAllText("voting.data"));
            Assert.Equal("<s/>" + nl, File.ReadAllText("session.data"));
            Assert.Equal("<m/>" + nl, File.ReadAllText("meeting.data"));
            // Seat and discussion payloads share discussion.data in arrival order, and no file is
            // checked for participant or unknown activities.
            Assert.Equal("<seat/>" + nl + "<d/>" + nl, File.ReadAllText("discussion.data"));
        }

        [Fact]
        public void StreamFaultsEndTheConnection()
        {
            // The client reads a header once its 8 bytes are there.
            byte[][] streams = {
                Join(Header(6, -1), new byte[2]),
                Join(Header(6, 100), new byte[10]),
                Frame(0, "no xml") };
            string[] expected = {
                "Exception occurred: Invalid message length: -1",
                "Exception occurred: ",
                "Exception occurred: There is an error in XML document" };
            // The list is cleared each round so index 0 holds this stream's message; only the
            // second server closes at once, so its short body ends the stream early.
            for (int i = 0; i < streams.Length; i++)
            {
                Lines.Clear();
                Connect("127.0.0.1", Serve(streams[i], i == 1));
                WaitFor(() => Lines.Count == 1 && Get<Button>("_buttonConnect").Enabled);
                Assert.StartsWith(expected[i], (string)Lines[0]);
                Assert.False(Get<Button>("_buttonDisconnect").Enabled);
            }
        }

        [Fact]
        public void ClosingWhileConnectedEndsTheThread()
        {
            // An empty stream from a server that keeps the connection open leaves the client
            // connected and idle until the form closes.
            Connect("127.0.0.1", Serve(new byte[0], false));
            WaitFor(() => ConnectedState);
            _form.Close();
            // Join returns false on timeout, so a thread that outlives the closed form fails the
            // test.
            Assert.True(Get<Thread>("_communicationThread").Join(5000));
        }

        // The web-folder copy runs only in the program's own process: start it from a copy of the
        // exe in web/app, beside the stand-in server on port 20000, both in a network namespace of
        // their own that has only loopback, so a missed keystroke can never reach the default
        // address. Fill in the IP field and click Connect with xdotool under the test's X display,
        // once the test's own window is gone.
        [Fact]
        public void TheProgramCopiesItsDataFilesIntoTheWebFolder()
        {
            // Closes the test's form so the title search below matches only the child process's
            // window.
            _form.Close();
            Application.DoEvents();
            string app = Path.Combine(_folder, "web", "app");
            Directory.CreateDirectory(app);
            string exe = Path.Combine(app, "DCN-SWSMD Client.exe");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DCN-SWSMD Client.exe"), exe);
            File.WriteAllText("activities.txt", "Voting\t<v1/>\nVoting\t<v2/>\n");
            string server = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DcnSwSmdServer.exe");

            // Inside the shell $0 is the client exe and $1 the server; the server runs in the
            // background and exec turns the shell into the client, all in the inherited working
            // folder that holds activities.txt.
            ProcessStartInfo start = new ProcessStartInfo("unshare", "--net --pid --fork --mount-proc --kill-child sh -c '"
                + "ip link set lo up && (mono \"$1\" 20000 activities.txt &) && exec mono \"$0\"' \"" + exe + "\" \"" + server + "\"");
            start.UseShellExecute = false;
            // Makes Mono treat file paths without regard to case or separator style.
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process program = Process.Start(start))
            {
                try
                {
                    // --sync blocks until a matching window appears, and the window id comes back
                    // followed by a newline.
                    string window = Xdotool("search --sync --onlyvisible --name \"^DCN-SWSMD Client$\"").Trim();
                    // End and 15 backspaces clear the field before the address is typed.
                    Xdotool("sleep 2 mousemove --window " + window + " 80 58 click 1 sleep 0.5 key End key --repeat 15 BackSpace type 127.0.0.1");
                    Xdotool("mousemove --window " + window + " 577 30 click 1");
                    // The copy is expected in web, the parent of the exe's app folder.
                    string copy = Path.Combine(_folder, "web", "voting.data");
                    WaitFor(() => File.Exists(copy) && File.ReadAllText(copy) == "<v1/>" + Environment.NewLine + "<v2/>" + Environment.NewLine);
                }
                finally
                {
                    // With --kill-child and its own PID namespace, killing unshare also takes down
                    // the client and the server.
                    program.Kill();
                    program.WaitForExit();
                }
            }
        }

        private static string Xdotool(string arguments)
        {
            ProcessStartInfo start = new ProcessStartInfo("xdotool", arguments);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            using (Process xdotool = Process.Start(start))
            {
                // Output is read to the end before waiting for exit, so a full output pipe cannot
                // block xdotool.
                string output = xdotool.StandardOutput.ReadToEnd();
                xdotool.WaitForExit();
                return output;
            }
        }
    }
}
