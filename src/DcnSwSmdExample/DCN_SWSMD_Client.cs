/*
 * A Windows Forms client that connects over TCP to a server and reads length-prefixed messages on
 * a background thread. Each message is either shown in a list or appended to a per-topic data
 * file, and the data files are then copied into a directory derived from the assembly's location.
 * The Connect handler clears old files, resets the quit event and starts the thread, and both
 * Disconnect and form closing set that event. The worker reaches the UI only through DisplayString
 * and the Connected property, which marshal to the UI thread with Invoke. The _connected and
 * _closing flags are shared between the two threads.
 */
using System;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace DcnSwSmdExample
{
    public partial class DCN_SWSMD_Client : Form
    {
        /// <summary>
        /// Matches DisplayString so that DisplayString can call itself again on the UI thread.
        /// </summary>
        private delegate void DisplayStringInvoker(string s);

        /// <summary>
        /// Signalled to stop the worker, which polls it every 20 ms. It is a manual-reset event, so
        /// it stays set until the next Connect resets it.
        /// </summary>
        private ManualResetEvent _quit = new ManualResetEvent(false);
        private bool _connected = false;
        /// <summary>
        /// Set by OnClosing so that the worker's final Connected = false does not refresh the
        /// controls of a form that is closing.
        /// </summary>
        private bool _closing = false;

        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new DCN_SWSMD_Client());
        }

        public DCN_SWSMD_Client()
        {
            InitializeComponent();

            _connected = false;
            // With _connected false, this enables Connect and the settings and disables
            // Disconnect.
            UpdateUserInterfaceState();
        }

        private bool Connected
        {
            get
            {
                return _connected;
            }
            set
            {
                // Only a real change refreshes the UI. A failed connect sets false over false, so
                // nothing is refreshed.
                if (_connected != value)
                {
                    _connected = value;
                    if (!_closing)
                    {
                        UpdateUserInterfaceState();
                    }
                }
            }
        }

        private void _buttonConnect_Click(object sender, EventArgs e)
        {
            // Removes data files left from an earlier session, both here and in the copy
            // directory, before new data arrives.
            DeleteFiles("local");
            DeleteFiles("php");

            // Needed because an earlier Disconnect left the event signalled. Without the reset,
            // the new thread would leave its loop straight after connecting.
            _quit.Reset();
            _communicationThread = new Thread(new ThreadStart(CommunicationThreadStart));
            _communicationThread.Start();
        }

        private void _buttonDisconnect_Click(object sender, EventArgs e)
        {
            // Only signals the worker. The worker closes the socket itself in its finally block.
            _quit.Set();
        }

        private static byte[] StringToUTF8ByteArray(String pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            Byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }

        /// <summary>
        /// Re-encodes the string as UTF-8 bytes and deserializes them as type T. Used here for
        /// System topic payloads.
        /// </summary>
        public T DeserializeObject<T>(string xml)
        {
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));

            MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(xml));

            XmlReaderSettings readerSettings = new XmlReaderSettings();
            // DTDs are rejected and no resolver is set, so the XML cannot pull in external
            // entities or resources.
            readerSettings.DtdProcessing = DtdProcessing.Prohibit;
            readerSettings.XmlResolver = null;
            using (XmlReader xmlReader = XmlReader.Create(memoryStream, readerSettings))
            {
                return (T)serializer.Deserialize(xmlReader);
            }
        }

        private void DisplayString(string s)
        {
            // When called from the worker, Invoke blocks the worker until the UI thread has added
            // the line.
            if (InvokeRequired)
            {
                Invoke(new DisplayStringInvoker(DisplayString), new object[] { s });
            }
            else
            {
                _lbReceivedActivities.Items.Add(s);
                // Selecting the last item keeps the newest entry in view.
                _lbReceivedActivities.SelectedIndex = _lbReceivedActivities.Items.Count - 1;
            }
        }

        private void DisplayActivity(DcnSwSmdExample.Activity activity)
        {
            DisplayString(activity.ToString());
        }

        private void UpdateUserInterfaceState()
        {
            // Checked because the worker can still report after the form has been disposed.
            if (!this.IsDisposed)
            {
                if (this.InvokeRequired)
                {
                    Invoke(new MethodInvoker(UpdateUserInterfaceState));
                }
                else
                {
                    if (_connected)
                    {
                        // The list is cleared only on connect, so the messages from a session stay
                        // visible after it ends.
                        _lbReceivedActivities.Items.Clear();
                    }

                    _buttonConnect.Enabled = !_connected;
                    _buttonDisconnect.Enabled = _connected;
                    _gbServerConnectionSettings.Enabled = !_connected;
                }
            }
        }

        /// <summary>
        /// Worker body: connect, poll for framed messages until quit is signalled, and always reset
        /// the state and close the socket at the end.
        /// </summary>
        private void CommunicationThreadStart()
        {
            //get socket for transmitting and receiving data
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            // Any exception inside ends the session. It is shown in the list, and the finally
            // block then resets the connection state.
            try
            {
                //connect to the server
                IPEndPoint serverEndPoint = new IPEndPoint(_tbIpAddress.IPAddress, (int)_nudPortNumber.Value);
                bool success = true;
                // A failed connect is handled here, so it is shown with a "SocketException: "
                // prefix and the receive loop is skipped.
                try
                {
                    socket.Connect(serverEndPoint);
                }
                catch (SocketException ex)
                {
                    success = false;
                    DisplayString("SocketException: " + ex.Message);
                }

                Connected = success;
                if (Connected)
                {
                    // WaitOne returns true once quit is signalled, so the session checks for data
                    // about every 20 ms until Disconnect or closing.
                    while (!_quit.WaitOne(20, false))
                    {
                        // Handles complete messages back to back while at least a header's worth
                        // of bytes is buffered. Quit is checked only when fewer than 8 bytes
                        // remain.
                        while (socket.Available >= 8)
                        {
                            // A frame is a 4-byte topic, then a 4-byte payload length, both read
                            // by BitConverter in machine byte order, followed by the payload.
                            byte[] header = new byte[8];
                            int bytesRead = socket.Receive(header, 8, SocketFlags.None);
                            //header contains 2 times an int
                            Debug.Assert(bytesRead == 8, "Header receival problem");
                            EnumTopic topic = (EnumTopic)BitConverter.ToInt32(header, 0);
                            int bytesToRead = BitConverter.ToInt32(header, 4);

                            Debug.WriteLine(string.Format("Number of bytes to receive: {0}", bytesToRead));

                            // A negative length throws, which ends the session through the outer
                            // catch.
                            if (bytesToRead < 0)
                            {
                                throw new InvalidDataException(string.Format("Invalid message length: {0}", bytesToRead));
                            }

                            // The buffer is capped at 8192 bytes. For a length of 20000, reads of
                            // 8192, 8192 and 3616 bytes are requested. A length of 0 skips the
                            // loop and gives an empty string.
                            byte[] receiveBuffer = new byte[Math.Min(bytesToRead, 8192)];
                            MemoryStream receiveBufferGeneral = new MemoryStream();

                            int totalBytesRead = 0;
                            while (totalBytesRead < bytesToRead)
                            {
                                bytesRead = socket.Receive(receiveBuffer, Math.Min(receiveBuffer.Length, bytesToRead - totalBytesRead), SocketFlags.None);
                                // A read of zero bytes means the peer closed mid-message. It is
                                // raised as ConnectionReset so that the outer catch reports it.
                                if (bytesRead == 0)
                                {
                                    throw new SocketException((int)SocketError.ConnectionReset);
                                }
                                receiveBufferGeneral.Write(receiveBuffer, 0, bytesRead);
                                Debug.WriteLine(string.Format("Received {0} bytes {1} {2}", bytesRead, totalBytesRead, bytesToRead));
                                totalBytesRead += bytesRead;
                            }

                            // The payload is decoded as UTF-16 little-endian text
                            // (Encoding.Unicode).
                            string xmldata = Encoding.Unicode.GetString(receiveBufferGeneral.ToArray());

                            // The System topic is deserialized and shown. The other known topics
                            // show a fixed line, and all of them except Participant append the raw
                            // payload to a file.
                            switch (topic)
                            {
                                case EnumTopic.Participant:
                                    DisplayString("ParticipantActivity received");
                                    break;
                                case EnumTopic.Voting:
                                    DisplayString("VotingActivity received");
                                    string voting_file = "voting.data";
                                    // The first message creates the file and later ones append to
                                    // it. WriteLine adds a newline after each payload.
                                    if (!File.Exists(voting_file))
                                    {
                                        using (StreamWriter sw = File.CreateText(voting_file))
                                        {
                                            sw.WriteLine(xmldata);
                                            sw.Close();
                                        }
                                    }
                                    else
                                    {
                                        StreamWriter write_voting = File.AppendText(voting_file);
                                        write_voting.WriteLine(xmldata);
                                        write_voting.Close();
                                    }
                                    break;
                                case EnumTopic.Session:
                                    DisplayString("SessionActivity received");
                                    string session_file = "session.data";
                                    if (!File.Exists(session_file))
                                    {
                                        using (StreamWriter sw = File.CreateText(session_file))
                                        {
                                            sw.WriteLine(xmldata);
                                            sw.Close();
                                        }
                                    }
                                    else
                                    {
                                        StreamWriter write_session = File.AppendText(session_file);
                                        write_session.WriteLine(xmldata);
                                        write_session.Close();
                                    }
                                    break;
                                case EnumTopic.System:
                                    // If the XML does not match SystemActivity, XmlSerializer
                                    // throws, which ends the session.
                                    DcnSwSmdExample.SystemActivity systemActivity = this.DeserializeObject<SystemActivity>(xmldata);
                                    DisplayActivity(systemActivity);
                                    break;
                                case EnumTopic.Meeting:
                                    DisplayString("MeetingActivity received");
                                    string meeting_file = "meeting.data";
                                    if (!File.Exists(meeting_file))
                                    {
                                        using (StreamWriter sw = File.CreateText(meeting_file))
                                        {
                                            sw.WriteLine(xmldata);
                                            sw.Close();
                                        }
                                    }
                                    else
                                    {
                                        StreamWriter write_meeting = File.AppendText(meeting_file);
                                        write_meeting.WriteLine(xmldata);
                                        write_meeting.Close();
                                    }
                                    break;
                                // Seat messages go to the same discussion.data file as Discussion
                                // messages.
                                case EnumTopic.Seat:
                                    DisplayString("SeatActivity received");
                                    string discussion_file = "discussion.data";
                                    if (!File.Exists(discussion_file))
                                    {
                                        using (StreamWriter sw = File.CreateText(discussion_file))
                                        {
                                            sw.WriteLine(xmldata);
                                            sw.Close();
                                        }
                                    }
                                    else
                                    {
                                        StreamWriter write_seat = File.AppendText(discussion_file);
                                        write_seat.WriteLine(xmldata);
                                        write_seat.Close();
                                    }
                                    break;
                                case EnumTopic.Discussion:
                                    DisplayString("DiscussionActivity received");
                                    string discussion_file2 = "discussion.data";
                                    if (!File.Exists(discussion_file2))
                                    {
                                        using (StreamWriter sw = File.CreateText(discussion_file2))
                                        {
                                            sw.WriteLine(xmldata);
                                            sw.Close();
                                        }
                                    }
                                    else
                                    {
                                        StreamWriter write_discussion = File.AppendText(discussion_file2);
                                        write_discussion.WriteLine(xmldata);
                                        write_discussion.Close();
                                    }
                                    break;
                                default:
                                    DisplayString("Unknown activity received");
                                    break;
                            }
                            // Runs after every message, including Participant and System, and
                            // copies every existing data file again.
                            CopyFiles();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Shown through DisplayString, so this message is marshalled to the UI thread like
                // the others.
                DisplayString("Exception occurred: " + ex.Message);
            }
            finally
            {
                // Resets the buttons unless the form is closing. The socket is closed in every
                // case.
                Connected = false;
                socket.Close();
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // The flag is set before quit is signalled, so that the worker's exit does not touch
            // the UI of the closing form.
            _closing = true;
            _quit.Set();
            base.OnClosing(e);
        }
        /// <summary>
        /// Copies each of the four local data files that exist into the directory from getPhpPath,
        /// overwriting any earlier copy.
        /// </summary>
        public void CopyFiles() {
            string[] deletable_files = {"discussion.data", "voting.data","meeting.data","session.data"};
            foreach (string file in deletable_files) {
                if (File.Exists(file)) {
                    File.Copy(file, this.getPhpPath() + "\\" + file, true);
                }
            }
        }

        /// <summary>
        /// "php" targets the four data files plus participants and result under getPhpPath. "local"
        /// targets the four data files in the working directory. Any other value keeps the initial
        /// local names. Only files that exist are deleted.
        /// </summary>
        public void DeleteFiles(string where) {
            string[] deletable_files = { "voting.data", "discussion.data", "meeting.data", "session.data", "", ""};
            if (where == "php") {
                deletable_files[0] =  this.getPhpPath()+"\\voting.data";
                deletable_files[1] = this.getPhpPath() + "\\discussion.data";
                deletable_files[2] = this.getPhpPath() + "\\meeting.data";
                deletable_files[3] = this.getPhpPath() + "\\session.data";
                deletable_files[4] = this.getPhpPath() + "\\participants";
                deletable_files[5] = this.getPhpPath() + "\\result";
            }
            if (where == "local") {
                deletable_files[0] = "voting.data";
                deletable_files[1] = "discussion.data";
                deletable_files[2] = "meeting.data";
                deletable_files[3] = "session.data";
            }
            foreach (string file in deletable_files) {
                if (File.Exists(file)) {
                    File.Delete(file);
                }
            }
        }

        //Function to get path
        private string getPhpPath() {
            // Stays empty unless a process with the name checked below is running.
            string path = "";
            Process[] processlist = Process.GetProcesses();
            foreach (Process process in processlist) {
                // The returned path comes from this assembly's location, not from the process that
                // matched.
                if (process.ProcessName == "DCN-SWSMD Client") {
                    string complete_path = typeof(DCN_SWSMD_Client).Assembly.Location;
                    string file = Path.GetFileName(complete_path);
                    // For example, C:\app\bin\x.exe becomes C:\app\bin once the separator and the
                    // file name are removed.
                    complete_path = complete_path.Replace(Path.DirectorySeparatorChar + file, "");
                    int position = complete_path.LastIndexOf(Path.DirectorySeparatorChar);
                    // Drops the last separator and the folder after it, so C:\app\bin becomes
                    // C:\app.
                    path = complete_path.Remove(position);
                    break;
                }
            }
            return path;
        }
    }
}
