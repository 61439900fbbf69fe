/*
 * Drives the main window in-process: each test gets a fresh temp folder as the current directory
 * and a shown Form1, and both are undone in Dispose. Private controls and fields are reached by
 * reflection through Get and Click. Build fills the installer and output fields and presses Build,
 * while WithDialogs answers each modal dialog from a WinForms timer. Results are read back from
 * the written package with TestSupport's table helpers. The download tests point
 * WebRequest.DefaultWebProxy at a one-connection loopback listener, so DownloadClientExe talks to
 * the test and not the network.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace EvneNo.Deployment.Tests
{
    /// <summary>
    /// The window's jobs, driven through Form1's own controls and handlers. Each test works in a
    /// fresh working folder, because the window's code uses relative .\ paths.
    /// </summary>
    public class WindowTests : IDisposable
    {
        /// <summary>
        /// Used both for field lookups and for finding Control.OnLeave.
        /// </summary>
        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the directory
        /// before it is changed and Dispose can restore it.
        /// </summary>
        private readonly string oldDirectory = Environment.CurrentDirectory;
        private readonly string work = TestSupport.NewFolder();
        private readonly Form1 form;

        public WindowTests()
        {
            // Set before the form is created, so relative paths it uses from then on resolve
            // inside work.
            Environment.CurrentDirectory = work;
            form = new Form1();
            form.Show();
        }

        public void Dispose()
        {
            form.Close();
            form.Dispose();
            Environment.CurrentDirectory = oldDirectory;
        }

        /// <summary>
        /// Walks up the base types because GetField with these flags does not return private fields
        /// declared on a base class. If no type has the field, info stays null and GetValue throws,
        /// which fails the test. A wrong T throws on the cast.
        /// </summary>
        private static T Get<T>(object owner, string field)
        {
            Type type = owner.GetType();
            FieldInfo info = null;
            for (; info == null && type != null; type = type.BaseType)
            {
                info = type.GetField(field, Private);
            }
            return (T)info.GetValue(owner);
        }

        private T Get<T>(string field)
        {
            return Get<T>(form, field);
        }

        private static void Click(object owner, string button)
        {
            Get<Button>(owner, button).PerformClick();
        }

        /// <summary>
        /// Build uses this path only when the output field is still empty.
        /// </summary>
        private string Out
        {
            get { return Path.Combine(work, "out.msi"); }
        }

        /// <summary>
        /// Sets the installer and output fields and clicks Build MSI; the dialogs it opens are
        /// answered by the steps, in order. Returns "caption|message" of each dialog seen.
        /// </summary>
        private List<string> Build(string installer, params Action<Form>[] steps)
        {
            Get<TextBox>("clientInstallerPathTextBox").Text = installer;
            // An output value the test set beforehand is kept. For example, the blank "  " case
            // has length 2 and so reaches the builder unchanged.
            if (Get<TextBox>("outputFilePathTextBox").Text.Length == 0)
            {
                Get<TextBox>("outputFilePathTextBox").Text = Out;
            }
            return WithDialogs(() => Click(form, "buildMSIButton"), steps);
        }

        /// <summary>
        /// Runs action while a timer answers each modal form it opens with the next step. A form
        /// beyond the steps, or one still open after the deadline, is closed and fails the test.
        /// </summary>
        private List<string> WithDialogs(Action action, params Action<Form>[] steps)
        {
            // Failures go into problems and are asserted only after action returns, because an
            // assertion thrown inside Tick would surface on the message loop and not in the test.
            var seen = new List<string>();
            var handled = new List<Form>();
            var problems = new List<string>();
            // One 30-second deadline covers the whole call, not each dialog.
            DateTime deadline = DateTime.Now.AddSeconds(30);
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += delegate
                {
                    // Copied with ToList because closing a form changes OpenForms while it is
                    // being enumerated.
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        // Forms already given a step are skipped until the deadline passes. After
                        // that they fall through and are reported as still open.
                        if (f == form || !f.Visible || (handled.Contains(f) && DateTime.Now < deadline))
                        {
                            continue;
                        }
                        // Message boxes are told apart by their private text and other forms by
                        // type name, for example WarningDialog in the warning test.
                        string text = f.GetType().Name == "MessageBoxForm" ? Get<string>(f, "msgbox_text") : f.GetType().Name;
                        if (handled.Contains(f) || handled.Count >= steps.Length)
                        {
                            problems.Add((handled.Contains(f) ? "still open: " : "unexpected: ") + f.Text + "|" + text);
                            // Cancel plus Close lets the modal ShowDialog return, so action can
                            // finish and the problem gets reported.
                            f.DialogResult = DialogResult.Cancel;
                            f.Close();
                            // Only one form is handled per tick. The next form waits for the
                            // following 100 ms tick.
                            return;
                        }
                        handled.Add(f);
                        seen.Add(f.Text + "|" + text);
                        // Run outside Tick: Mono does not fire a timer again while its Tick
                        // runs, and a step may open a nested dialog.
                        Action<Form> step = steps[handled.Count - 1];
                        // BeginInvoke posts the step to the form's message queue, so Tick returns
                        // before the step runs. This is how a step can open a nested modal dialog
                        // that a later tick then answers.
                        f.BeginInvoke(new Action(() =>
                        {
                            try
                            {
                                step(f);
                            }
                            catch (Exception ex)
                            {
                                // Closing the form lets its ShowDialog return, so a failing step
                                // does not hang the test.
                                problems.Add("step failed on " + f.Text + ": " + ex);
                                f.Close();
                            }
                        }));
                        return;
                    }
                };
                timer.Start();
                // Runs on the UI thread. Ticks arrive only while a modal dialog inside action
                // pumps messages, or while code such as Download calls DoEvents.
                action();
                timer.Stop();
            }
            Assert.True(problems.Count == 0, string.Join("\n", problems));
            // Catches too few dialogs: a test given one step whose dialog never appears fails here
            // and lists what was seen.
            Assert.True(handled.Count == steps.Length, "dialogs seen: " + string.Join("; ", seen));
            return seen;
        }

        /// <summary>
        /// Setting DialogResult on a modal form closes it and makes ShowDialog return that value.
        /// </summary>
        private static Action<Form> Answer(DialogResult result)
        {
            return f => f.DialogResult = result;
        }

        /// <summary>
        /// A visible finished label is the sign that a build succeeded.
        /// </summary>
        private bool Finished
        {
            get { return Get<Label>("finishedLabel").Visible; }
        }

        [Fact]
        public void FieldsStripQuotesAndCheckBoxesEnableTheirControls()
        {
            // Installer browse: type the path into the dialog and press its Open button.
            OpenFileDialog dialog = Get<OpenFileDialog>("openFileDialog1");
            // The only step types the path into the open dialog's private file-name box and
            // presses its Open button. The assertion at 366 shows the dialog's InitialDirectory
            // then moves to the file's folder.
            WithDialogs(() => Click(form, "clientInstallerButton"), f =>
            {
                Get<ComboBox>(dialog, "fileNameComboBox").Text = TestSupport.Setup;
                Click(dialog, "openSaveButton");
            });
            Assert.Equal(TestSupport.Setup, Get<TextBox>("clientInstallerPathTextBox").Text);
            Assert.Equal(Path.GetDirectoryName(TestSupport.Setup), dialog.InitialDirectory);

            // OnLeave is invoked directly because setting Text does not move focus. Each of the
            // four fields drops the surrounding quotes and keeps the inner space.
            MethodInfo onLeave = typeof(Control).GetMethod("OnLeave", Private);
            foreach (string name in new[] { "clientInstallerPathTextBox", "outputFilePathTextBox", "licenseFilePathTextBox", "registryFilePathTextBox" })
            {
                TextBox box = Get<TextBox>(name);
                box.Text = "\"/tmp/some folder/file.ext\"";
                onLeave.Invoke(box, new object[] { EventArgs.Empty });
                Assert.Equal("/tmp/some folder/file.ext", box.Text);
            }

            CheckBox firewall = Get<CheckBox>("configurePgBouncerFirewallCheckBox");
            TextBox ipRanges = Get<TextBox>("allowedIpRangesTextbox");
            // The firewall box starts checked, so the ranges field starts enabled.
            Assert.True(ipRanges.Enabled);
            firewall.Checked = false;
            Assert.False(ipRanges.Enabled);
            firewall.Checked = true;
            Assert.True(ipRanges.Enabled);

            CheckBox endpoint = Get<CheckBox>("installEndpointServiceCheckBox");
            CheckBox watcher = Get<CheckBox>("installDriveWatcherServiceCheckBox");
            CheckBox monitor = Get<CheckBox>("installWatchdogServiceCheckBox");
            // Clearing the endpoint service disables only its own button, and the watchdog stays
            // checked and usable. Clearing the drive watcher also unchecks and disables the
            // watchdog. Re-checking the watcher enables the watchdog again but leaves it unchecked
            // until it is checked by hand.
            endpoint.Checked = false;
            Assert.False(Get<Button>("configureEPSButton").Enabled);
            Assert.True(monitor.Checked && monitor.Enabled && Get<Button>("configureWatchdogButton").Enabled);
            watcher.Checked = false;
            Assert.False(Get<Button>("configureDriveWatcherButton").Enabled);
            Assert.False(monitor.Checked || monitor.Enabled || Get<Button>("configureWatchdogButton").Enabled);
            watcher.Checked = true;
            Assert.True(Get<Button>("configureDriveWatcherButton").Enabled && monitor.Enabled);
            Assert.False(monitor.Checked || Get<Button>("configureWatchdogButton").Enabled);
            monitor.Checked = true;
            Assert.True(Get<Button>("configureWatchdogButton").Enabled);
        }

        [Fact]
        public void BuildWritesThePackageWithTheChosenSettings()
        {
            string licence = Path.Combine(work, "evneno.lic");
            File.WriteAllText(licence, "licence");
            ComboBox ocr = Get<ComboBox>("ocrOptionComboBox");
            // Combo items wrap an Option property that is read by reflection. Single fails unless
            // exactly one item is OCR2013.
            ocr.SelectedItem = ocr.Items.Cast<object>().Single(i =>
                (OCRInstallOption)i.GetType().GetProperty("Option").GetValue(i) == OCRInstallOption.OCR2013);
            Get<TextBox>("licenseFilePathTextBox").Text = licence;
            Get<NumericUpDown>("postgreSqlPortInput").Value = 5434;
            Get<CheckBox>("configurePgBouncerFirewallCheckBox").Checked = false;
            Get<CheckBox>("removeRmqCheckbox").Checked = true;

            // No steps are given, so any dialog during this build fails the test.
            Build(TestSupport.SetupOCR);

            Assert.True(Finished);
            Assert.Equal("5434", TestSupport.Property(Out, "POSTGRES_PORT"));
            // PGBOUNCER_PORT is not set by the test, so 6433 comes from the form's own default.
            Assert.Equal("6433", TestSupport.Property(Out, "PGBOUNCER_PORT"));
            // With the firewall box cleared, the property is left out of the package, not set to
            // 0.
            Assert.Null(TestSupport.Property(Out, "CONFIGURE_FIREWALL_FOR_PGBOUNCER_PORT"));
            Assert.Equal("1", TestSupport.Property(Out, "UNINSTALL_RABBITMQ"));
            Assert.Null(TestSupport.Property(Out, "UNINSTALL_ERLANG"));
            // Choosing OCR2013 brings in the OCRNet component and its cabinet in place of the OCR
            // ones.
            Assert.Null(TestSupport.Row(Out, "Component", "OCR"));
            Assert.NotNull(TestSupport.Row(Out, "Component", "OCRNet"));
            // The File table's third column holds short|long names, so the licence is stored as
            // idf.lic under its own long name.
            Assert.Equal("idf.lic|evneno.lic", TestSupport.Row(Out, "File", "IDFLIC")[2]);
            List<string> streams = TestSupport.Streams(Out);
            Assert.Contains("ocrnet.cab", streams);
            Assert.Contains("lic.cab", streams);
            Assert.DoesNotContain("ocr.cab", streams);
        }

        [Theory]
        [InlineData("", "out.msi", null, "Installer Exe path is empty.")]
        [InlineData("missing.exe", "out.msi", null, "Installer does not exist.")]
        [InlineData("setup", "  ", null, "Output file path is empty")]
        [InlineData("setup", "out.msi", "10.0.0.1, not-an-ip", "PostgreSQL Firewall - Allowed IP ranges is invalid")]
        public void BuildStopsWithAnErrorOnBadInput(string installer, string output, string ipRanges, string message)
        {
            // "setup" maps to a real installer, "" stays empty, and any other name points into
            // work, where no such file exists.
            installer = installer == "setup" ? TestSupport.Setup : installer.Length == 0 ? "" : Path.Combine(work, installer);
            // A blank output is passed through untouched so that the empty-path check is the one
            // that fires.
            Get<TextBox>("outputFilePathTextBox").Text = output.Trim().Length == 0 ? output : Path.Combine(work, output);
            Get<TextBox>("allowedIpRangesTextbox").Text = ipRanges ?? "";

            // Exactly one OK answer is given, and Single at 444 then requires that just the error
            // box appeared.
            List<string> seen = Build(installer, Answer(DialogResult.OK));

            Assert.Equal("Error|" + message, seen.Single());
            Assert.False(Finished);
            // A stopped build writes nothing into the working folder.
            Assert.Empty(Directory.GetFileSystemEntries(work));
        }

        [Fact]
        public void BuildKeepsAnExistingOutputWhenOverwriteIsDeclined()
        {
            File.WriteAllText(Out, "old package");

            // Answering No to the overwrite question must leave the old file untouched and add
            // nothing beside it.
            List<string> seen = Build(TestSupport.Setup, Answer(DialogResult.No));

            Assert.StartsWith("Output file exists|Output file [out.msi] already exists.", seen.Single());
            Assert.False(Finished);
            Assert.Equal("old package", File.ReadAllText(Out));
            Assert.Equal(new[] { Out }, Directory.GetFileSystemEntries(work));
        }

        [Fact]
        public void AdvancedOptionsDialogChoicesReachThePackage()
        {
            // The first step clears desktop shortcuts and then opens the app-integration dialog,
            // which blocks inside that step. The second step answers the nested dialog with Save,
            // after which the first step resumes and presses OK.
            WithDialogs(() => Click(form, "configureAdvancedOptionsButton"),
                f =>
                {
                    Get<CheckBox>(f, "desktopShortcutsCheckBox").Checked = false;
                    Click(f, "manageAppIntegrationButton");
                    Click(f, "okButton");
                },
                f =>
                {
                    Get<CheckBox>(f, "officeIntegrationCheckBox").Checked = true;
                    Click(f, "saveButton");
                });

            Build(TestSupport.Setup);

            Assert.True(Finished);
            // Component column 4 is Condition: 0 keeps the desktop shortcuts from installing.
            // Feature column 5 is Level: 1 installs the Office feature.
            Assert.Equal("0", TestSupport.Row(Out, "Component", "DesktopShortcuts")[4]);
            Assert.Equal("1", TestSupport.Row(Out, "Feature", "MicrosoftOffice")[5]);
        }

        [Fact]
        public void ServiceDialogDisplayNameReachesThePackage()
        {
            WithDialogs(() => Click(form, "configureEPSButton"), f =>
            {
                Get<TextBox>(f, "displayNameTextBox").Text = "Custom Endpoint Service";
                Click(f, "okButton");
            });

            Build(TestSupport.Setup);

            Assert.True(Finished);
            // ServiceInstall column 2 is the service's DisplayName.
            Assert.Equal("Custom Endpoint Service", TestSupport.Row(Out, "ServiceInstall", "IDFEPSvc")[2]);
        }

        [Fact]
        public void VisualCWarningNoStopsTheBuildAndYesGoesOn()
        {
            // The flag is set directly on the form's options object, without going through the
            // dialog.
            Get<AdvancedOptions>("advancedOptions").DisableVisualC2015Update3Check = true;

            // No stops the build and leaves work empty. The second build answers Yes, finishes,
            // and records 0 in the package.
            Assert.Equal("Visual C++ 2015 Redistributable Update 3 Check|WarningDialog",
                Build(TestSupport.Setup, f => Click(f, "noButton")).Single());
            Assert.False(Finished);
            Assert.Empty(Directory.GetFileSystemEntries(work));

            Build(TestSupport.Setup, f => Click(f, "yesButton"));
            Assert.True(Finished);
            Assert.Equal("0", TestSupport.Property(Out, "WARNABOUTVC2015U3MISSING"));
        }

        [Fact]
        public void DownloadEndpointOpensTheCustomerPortal()
        {
            // Mono 6.8 first tries to run the URL itself as a program (relative to the working
            // folder), and never runs xdg-open when that fails. So the stand-in browser is a
            // script at the URL's path in the working folder; it records how it was called.
            const string url = "https://www.vendor.example/CustomerPortal";
            // The script writes $0, the path it was started by, into record. The assertion at 535
            // checks that the started path is the URL resolved against work.
            string record = Path.Combine(work, "opened.txt");
            string opener = Path.Combine(work, "https:", "www.vendor.example", "CustomerPortal");
            Directory.CreateDirectory(Path.GetDirectoryName(opener));
            File.WriteAllText(opener, "#!/bin/sh\nprintf '%s\\n' \"$0\" > '" + record + "'\n");
            TestSupport.Command("chmod", "+x \"" + opener + "\"");

            Click(form, "downloadClientButton");

            // The launch happens outside the click, so the test polls for up to 20 s until the
            // record has content.
            for (DateTime deadline = DateTime.Now.AddSeconds(20); !File.Exists(record) || new FileInfo(record).Length == 0;)
            {
                Assert.True(DateTime.Now < deadline, "the portal was not opened");
                Thread.Sleep(50);
            }
            Assert.Equal(work + "/" + url, File.ReadAllText(record).Trim());
        }

        /// <summary>
        /// Runs form.DownloadClientExe through a one-connection proxy on loopback until done is
        /// true; answer gets the connection once the proxy has read the request. Returns that
        /// request's first line.
        /// </summary>
        private string Download(Action<Stream> answer, Func<bool> done)
        {
            // Port 0 lets the OS choose a free port, which is read back when the proxy is set.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Saved and restored in finally so later tests see the default proxy.
            IWebProxy oldProxy = WebRequest.DefaultWebProxy;
            string request = null;
            var server = new Thread(() =>
            {
                // Polls Pending instead of blocking in Accept, so the thread gives up after 30 s
                // and request stays null if no connection comes.
                for (DateTime deadline = DateTime.Now.AddSeconds(30); !listener.Pending(); Thread.Sleep(20))
                {
                    if (DateTime.Now > deadline)
                    {
                        return;
                    }
                }
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    // Ten-second timeouts keep a stalled read or write from hanging the server
                    // thread.
                    client.ReceiveTimeout = client.SendTimeout = 10000;
                    NetworkStream stream = client.GetStream();
                    request = ReadRequest(stream);
                    // answer receives the stream only after the request's header block has been
                    // consumed.
                    answer(stream);
                }
            }) { IsBackground = true };
            server.Start();
            try
            {
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);

                form.DownloadClientExe();

                // Polled with DoEvents pumping the message queue, so the form can apply the
                // download's result and, under WithDialogs, the timer can answer its dialog.
                for (DateTime deadline = DateTime.Now.AddSeconds(30); !done();)
                {
                    Assert.True(DateTime.Now < deadline, "the download did not complete");
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                // Joining confirms that answer ran to the end, including the TLS exchange.
                Assert.True(server.Join(10000), "the loopback server did not finish");
                return request;
            }
            finally
            {
                WebRequest.DefaultWebProxy = oldProxy;
                listener.Stop();
            }
        }

        /// <summary>
        /// Returns the request line and discards the header lines up to the blank line. ReadLine
        /// returning null at end of stream also ends the loop.
        /// </summary>
        private static string ReadRequest(Stream stream)
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            string request = reader.ReadLine();
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
            }
            return request;
        }

        /// <summary>
        /// Writes the header text and then the raw body. The body length must agree with any
        /// Content-Length in head.
        /// </summary>
        private static void Write(Stream stream, string head, byte[] body)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(head);
            stream.Write(bytes, 0, bytes.Length);
            stream.Write(body, 0, body.Length);
        }

        [Fact]
        public void DownloadClientExeSavesTheSetupProgramAndFillsTheInstallerField()
        {
            // The download goes over https through the proxy's tunnel, served with a certificate
            // made here that only this test's own check accepts.
            string keys = TestSupport.NewFolder();
            // A self-signed key and certificate for the download host are made first, then packed
            // into a PFX with an empty password to match the "" used when loading it at 615.
            TestSupport.Command("openssl", "req -x509 -newkey rsa:2048 -nodes -subj /CN=www.vendor.example -keyout \"" + keys + "/key.pem\" -out \"" + keys + "/cert.pem\"");
            TestSupport.Command("openssl", "pkcs12 -export -inkey \"" + keys + "/key.pem\" -in \"" + keys + "/cert.pem\" -out \"" + keys
                + "/cert.pfx\" -passout pass: -certpbe PBE-SHA1-3DES -keypbe PBE-SHA1-3DES -macalg sha1");
            var certificate = new X509Certificate2(Path.Combine(keys, "cert.pfx"), "");
            byte[] body = Encoding.ASCII.GetBytes("stand-in setup program");
            TextBox installer = Get<TextBox>("clientInstallerPathTextBox");
            string tunnelled = null;
            // Accepts only a server certificate whose hash equals this one. It is reset in finally
            // so other tests are not affected.
            ServicePointManager.ServerCertificateValidationCallback = (sender, cert, chain, errors) => cert.GetCertHashString() == certificate.GetCertHashString();
            try
            {
                string request = Download(stream =>
                {
                    // Answers the proxy CONNECT and then runs TLS as the server over the same
                    // socket to read the tunnelled GET.
                    Write(stream, "HTTP/1.1 200 Connection established\r\n\r\n", new byte[0]);
                    using (var tls = new SslStream(stream))
                    {
                        tls.AuthenticateAsServer(certificate);
                        tunnelled = ReadRequest(tls);
                        Write(tls, "HTTP/1.1 200 OK\r\nContent-Type: application/octet-stream\r\nContent-Length: "
                            + body.Length + "\r\nConnection: close\r\n\r\n", body);
                    }
                }, () => installer.Text.Length > 0);

                Assert.Equal("CONNECT www.vendor.example:443 HTTP/1.1", request);
            }
            finally
            {
                ServicePointManager.ServerCertificateValidationCallback = null;
            }
            Assert.Equal("GET /software/EvneNoSetupOCR.exe HTTP/1.1", tunnelled);
            // The field receives a relative .\ path, and the file is saved in work because that is
            // the current directory.
            Assert.Equal(@".\EvneNoSetupOCR.exe", installer.Text);
            Assert.Equal(body, File.ReadAllBytes(Path.Combine(work, "EvneNoSetupOCR.exe")));
        }

        [Fact]
        public void DownloadClientExeShowsAFailureAndLeavesTheInstallerFieldEmpty()
        {
            bool answered = false;

            // The proxy answers 502. The error dialog's step sets answered, which ends Download's
            // wait, whose DoEvents loop also lets the timer run.
            List<string> seen = WithDialogs(
                () => Download(stream => Write(stream, "HTTP/1.1 502 Bad Gateway\r\nContent-Length: 0\r\nConnection: close\r\n\r\n", new byte[0]), () => answered),
                f =>
                {
                    answered = true;
                    f.DialogResult = DialogResult.OK;
                });

            Assert.StartsWith("Error|Download failed.", seen.Single());
            // After a failed download the installer field stays empty.
            Assert.Equal("", Get<TextBox>("clientInstallerPathTextBox").Text);
        }
    }
}
