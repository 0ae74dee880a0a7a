/*
 * UI and integration tests for the speed-dial copy form and its CDSlib helper, run against the
 * sample server file localhost.xml. Each test gets its own copy of that file in a fresh temp
 * folder, named to the code through the IPPBX_SERVER_DIR variable, and a shown frmMain. Private
 * controls and handlers are reached by reflection under their field and method names. The copy
 * worker is driven step by step through HeldContext: StartProcess installs it around the Start
 * click, Next hands the test each queued post, and Go lets the worker continue.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using IpPbxBLOB;
using SpeedDialAssistent;
using SWConfigDataClientLib.Proxies.Users;
using SWConfigDataSharedLib.Exceptions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The user's tasks, each against its own copy of the sample server (stubs/IpPbxServer).
/// </summary>
public class SpeedDialAssistentTests : IDisposable
{
    /// <summary>
    /// A new Guid per instance keeps the server copies of different tests apart; xUnit builds a new
    /// instance for each test.
    /// </summary>
    private readonly string m_ServerDir = Path.Combine(Path.GetTempPath(), "ippbx-" + Guid.NewGuid().ToString("N"));
    private readonly frmMain m_Form = new frmMain();

    public SpeedDialAssistentTests()
    {
        Directory.CreateDirectory(m_ServerDir);
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "localhost.xml"), Path.Combine(m_ServerDir, "localhost.xml"));
        // Set before any CDSlib call in the test, so every server access reads this copy and never
        // the shared file in the build folder.
        Environment.SetEnvironmentVariable("IPPBX_SERVER_DIR", m_ServerDir);
        m_Form.Show();
    }

    public void Dispose()
    {
        m_Form.Dispose();
        // Recursive delete also removes files a test adds here, such as the fake xdg-open script
        // and its output.
        Directory.Delete(m_ServerDir, true);
    }

    private T Control<T>(string name)
    {
        // Reads a private instance field of the form by name. A misspelt name yields a null
        // FieldInfo and a NullReferenceException, and a wrong T gives an InvalidCastException.
        return (T)typeof(frmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_Form);
    }

    private DataGridViewRowCollection Rows
    {
        get { return Control<DataGridView>("dgvDestination").Rows; }
    }

    private DataGridViewRow Row(string name)
    {
        // Column 2 holds the user name and column 0 the check box. Single throws if no row, or
        // more than one row, has the name.
        return Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[2].Value == name);
    }

    private void ClickRow(string name)
    {
        // Calls the handler directly with a null sender and column 0, as a click on the check cell
        // would.
        typeof(frmMain).GetMethod("dgvDestination_CellClick", BindingFlags.NonPublic | BindingFlags.Instance)
            .Invoke(m_Form, new object[] { null, new DataGridViewCellEventArgs(0, Row(name).Index) });
    }

    private void LoadUsers()
    {
        // Username sign-in must be chosen first, since only then are the name and password boxes
        // enabled.
        Control<RadioButton>("rbnUsernameAuthentication").Checked = true;
        Control<TextBox>("txtUsername").Text = "admin";
        Control<TextBox>("txtPassword").Text = "admin";
        Control<Button>("btnLoadUser").PerformClick();
    }

    private static UserEntry Entry(string name)
    {
        // Opens a separate admin session and reads the current server state, so assertions see
        // what the worker actually wrote.
        return new CDSlib("admin", "admin", "localhost").GetUserCollection("%").Find(u => u.Name == name);
    }

    private static string[] NameKeys(UserSettings us)
    {
        // Renders each name key as "Title=DialNumber" so lists compare in order as plain strings.
        return us.m_NameKeySettings.Select(k => k.Title + "=" + k.DialNumber).ToArray();
    }

    /// <summary>
    /// Name keys stored for Susan Source in the sample server, which the copy is expected to
    /// reproduce.
    /// </summary>
    private static readonly string[] SourceNameKeys = { "Reception=100", "Support=200", "Sales=300" };

    /// <summary>
    /// Holds the copy worker at each report it posts to the form, until the test lets it go on.
    /// </summary>
    private class HeldContext : SynchronizationContext
    {
        public readonly BlockingCollection<Action> Posts = new BlockingCollection<Action>();
        public readonly SemaphoreSlim Go = new SemaphoreSlim(0);

        public override void Post(SendOrPostCallback d, object state)
        {
            Posts.Add(() => d(state));
            // Blocks the posting thread until the test releases Go, or for at most 30 seconds, so
            // at most one post waits at a time.
            Go.Wait(TimeSpan.FromSeconds(30));
        }

        public Action Next()
        {
            Action post;
            // Fails the test instead of hanging when no post arrives within 30 seconds.
            Assert.True(Posts.TryTake(out post, TimeSpan.FromSeconds(30)), "the worker posted nothing");
            return post;
        }
    }

    private HeldContext StartProcess()
    {
        HeldContext context = new HeldContext();
        SynchronizationContext previous = SynchronizationContext.Current;
        // HeldContext is current only during the click; code that captures the current context
        // then will post through it, and the previous context is restored right after.
        SynchronizationContext.SetSynchronizationContext(context);
        Control<Button>("btnStartProcess").PerformClick();
        SynchronizationContext.SetSynchronizationContext(previous);
        return context;
    }

    [Fact]
    public void Start_opens_the_window_titled_with_banner_and_icon()
    {
        Assert.Equal("SpeedDial Assistent (v1.0.0.0)", m_Form.Text);
        Assert.Equal(new Size(700, 71), Control<PictureBox>("pbxBanner").Image.Size);
        Assert.NotNull(m_Form.Icon);
    }

    [Fact]
    public void Authentication_choice_enables_the_name_and_password_only_for_username_password()
    {
        Assert.False(Control<TextBox>("txtUsername").Enabled);
        Control<RadioButton>("rbnUsernameAuthentication").Checked = true;
        Assert.True(Control<TextBox>("txtUsername").Enabled);
        Assert.True(Control<TextBox>("txtPassword").Enabled);
        Control<RadioButton>("rbnWindowsAuthentication").Checked = true;
        Assert.False(Control<TextBox>("txtPassword").Enabled);
    }

    [Fact]
    public void Load_User_lists_the_users_without_short_name_by_first_name_descending()
    {
        string[] expected = { "Susan Source", "Nina New", "Emma Destination", "Dave Destination", "Carol Clerk", "admin" };
        LoadUsers();
        // Loading twice checks that a reload replaces the lists rather than appending a second set
        // of six names.
        LoadUsers();

        Assert.Equal(expected, Control<ComboBox>("cbxSource").Items.Cast<string>());
        Assert.Equal(expected, Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[2].Value));
        Assert.Equal("Susan Source", Control<ComboBox>("cbxSource").Text);
        Assert.Equal("Reload User", Control<Button>("btnLoadUser").Text);
        Assert.Equal("Destination (6 User)", Control<GroupBox>("gbxDestination").Text);
        Assert.True(Control<Button>("btnStartProcess").Enabled);
    }

    [Fact]
    public void Destinations_are_chosen_by_Select_All_Select_None_and_clicks_but_never_the_source()
    {
        LoadUsers();
        Control<Button>("btnSelectAll").PerformClick();
        // Select All checks five of six rows: every user except the source shown in cbxSource.
        Assert.Equal(5, Rows.Cast<DataGridViewRow>().Count(r => (bool)r.Cells[0].Value));
        Assert.False((bool)Row("Susan Source").Cells[0].Value);

        Control<Button>("btnSelectNone").PerformClick();
        Assert.All(Rows.Cast<DataGridViewRow>(), r => Assert.False((bool)r.Cells[0].Value));

        ClickRow("Dave Destination");
        ClickRow("Susan Source");
        Assert.True((bool)Row("Dave Destination").Cells[0].Value);
        Assert.False((bool)Row("Susan Source").Cells[0].Value);

        // Making a checked user the source clears that user's check.
        Control<ComboBox>("cbxSource").SelectedItem = "Dave Destination";
        Assert.False((bool)Row("Dave Destination").Cells[0].Value);
    }

    [Fact]
    public void Start_Process_writes_the_source_speed_dials_into_the_checked_destinations()
    {
        LoadUsers();
        ClickRow("Dave Destination");
        ClickRow("Nina New");
        HeldContext worker = StartProcess();
        Assert.Equal("Stop Process", Control<Button>("btnStartProcess").Text);

        // Each of the two posts is run on the test thread, where the form controls live, before
        // the worker is released.
        for (int i = 0; i < 2; i++)
        {
            worker.Next()();
            worker.Go.Release();
        }
        // The third post is taken but not run; the progress assertions expect the first two posts
        // to have set 100%.
        worker.Next();
        worker.Go.Release();
        Assert.Equal(100, Control<ProgressBar>("pgbProgress").Value);
        Assert.Equal("100%", Control<Label>("lblProgress").Text);

        // Dave keeps his own line key and forwarding; Nina had no settings and gets the source's.
        UserSettings dave = CDSlib.GetUserBlob(Entry("Dave Destination"));
        Assert.Equal(SourceNameKeys, NameKeys(dave));
        Assert.Equal("40", dave.m_LineKeySettings[0].ExtensionOutGoing);
        Assert.Equal("0409876543", dave.m_sForwardDelayedDialnumber);
        UserSettings nina = CDSlib.GetUserBlob(Entry("Nina New"));
        Assert.Equal(SourceNameKeys, NameKeys(nina));
        Assert.Equal("0301234567", nina.m_sDefaultForwardImmediatelyDialNumber);
        Assert.Equal(new[] { "Taxi=0800111", "Pizza=0800222" }, NameKeys(CDSlib.GetUserBlob(Entry("Emma Destination"))));
    }

    [Fact]
    public void Stop_Process_stops_between_users()
    {
        LoadUsers();
        ClickRow("Emma Destination");
        ClickRow("Dave Destination");
        HeldContext worker = StartProcess();

        // The first post is left unrun while Stop is clicked, so the worker sees the request after
        // its first user.
        worker.Next();
        Control<Button>("btnStartProcess").PerformClick();
        worker.Go.Release();
        StringWriter log = new StringWriter();
        TraceListener listener = new TextWriterTraceListener(log);
        Trace.Listeners.Add(listener);
        bool boxShown = false;
        using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 5000 })
        {
            // A message box would block the completion: close it after a while and fail.
            timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f != m_Form).ToList().ForEach(f => { boxShown = true; f.Close(); });
            timer.Start();
            // The second post is run while the timer watches for extra forms and the listener
            // records trace output.
            worker.Next()();
        }
        Trace.Listeners.Remove(listener);
        worker.Go.Release();

        Assert.False(boxShown, "the completion showed a message box");
        Assert.Equal("Start Process", Control<Button>("btnStartProcess").Text);
        Assert.Contains("Process aborted by user.", log.ToString());
        // Emma, first in the checked order, was written before the stop; Dave's old key shows he
        // was skipped.
        Assert.Equal(SourceNameKeys, NameKeys(CDSlib.GetUserBlob(Entry("Emma Destination"))));
        Assert.Equal(new[] { "Old key=999" }, NameKeys(CDSlib.GetUserBlob(Entry("Dave Destination"))));
    }

    [Fact]
    public void Banner_click_opens_the_forum_address()
    {
        string opened = Path.Combine(m_ServerDir, "opened");
        string opener = Path.Combine(m_ServerDir, "xdg-open");
        // A fake xdg-open script that writes its first argument to a file, placed first on PATH so
        // it replaces the system opener.
        File.WriteAllText(opener, "#!/bin/sh\necho \"$1\" > '" + opened + "'\n");
        System.Diagnostics.Process.Start("chmod", "+x " + opener).WaitForExit();
        string path = Environment.GetEnvironmentVariable("PATH");
        Environment.SetEnvironmentVariable("PATH", m_ServerDir + ":" + path);
        try
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Control<PictureBox>("pbxBanner"), new object[] { EventArgs.Empty });
            // Waits up to 100 × 100 ms = 10 seconds for the script to run.
            for (int i = 0; i < 100 && !File.Exists(opened); i++)
                Thread.Sleep(100);
            Assert.Equal("http://www.forum.example", File.ReadAllText(opened).Trim());
        }
        finally
        {
            // PATH is restored even when the assertion fails, since later tests share the process
            // environment.
            Environment.SetEnvironmentVariable("PATH", path);
        }
    }

    [Fact]
    public void Traces_go_to_the_log_file_that_the_program_config_names()
    {
        string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SpeedDialAssistent.log");
        File.Delete(log);
        // A separate domain loads the program's own .config, so its trace listener settings take
        // effect there and not in the test runner.
        AppDomain program = AppDomain.CreateDomain("program", null, new AppDomainSetup
        {
            ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
            ConfigurationFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SpeedDialAssistent.exe.config"),
        });
        program.DoCallBack(TraceAnError);
        // Unloading the domain releases its listeners, letting the log be read afterwards.
        AppDomain.Unload(program);

        Assert.Contains("The BLOB size is invalid", File.ReadAllText(log));
    }

    /// <summary>
    /// Static, so the delegate sent to the other domain carries no test instance with it.
    /// </summary>
    private static void TraceAnError()
    {
        Assert.Throws<BlobException>(() => CDSlib.GetUserBlob(new UserEntry()));
    }

    [Fact]
    public void CDSlib_chooses_Windows_Anonymous_or_UsernamePassword_sign_in()
    {
        string server = Path.Combine(m_ServerDir, "localhost.xml");
        XDocument users = XDocument.Load(server);
        // Ties Carol to the current Windows account on this server copy, as the empty-credential
        // case below expects.
        users.Root.Elements("User").Single(u => (string)u.Attribute("Name") == "Carol Clerk").SetAttributeValue("WindowsAccount", Environment.UserName);
        users.Save(server);

        // Name and password with a server sign in as admin (id 1); an empty password and server
        // give id 2; an empty password or a wrong one against a named server throws.
        Assert.Equal(1, new CDSlib("admin", "admin", "localhost").GetUserInfo().UserId);
        Assert.Equal(2, new CDSlib("admin", "", "").GetUserInfo().UserId);
        Assert.Throws<SBaseException>(() => new CDSlib("admin", "", "localhost").GetUserInfo());
        Assert.Throws<SBaseException>(() => new CDSlib("admin", "wrong", "localhost").GetUserInfo());
    }

    [Fact]
    public void Load_User_errors_come_from_a_wrong_server_a_missing_admin_role_or_no_users()
    {
        Assert.Throws<SBaseException>(() => new CDSlib("admin", "admin", "nowhere").GetUserInfo());
        UserInfo carol = new CDSlib("Carol Clerk", "carol", "localhost").GetUserInfo();
        Assert.True(carol.IsAuthenticated);
        Assert.False(carol.IsUserAdmin);
        // A pattern that matches no user gives a plain Exception, not an SBaseException.
        Exception e = Assert.Throws<Exception>(() => new CDSlib("admin", "admin", "localhost").GetUserCollection("nobody%"));
        Assert.Equal("Received user collection is empty.", e.Message);
    }

    [Fact]
    public void A_user_without_configuration_data_is_refused_with_BlobException()
    {
        UserEntry nina = Entry("Nina New");
        UserSettings source = CDSlib.GetUserBlob(Entry("Susan Source"));

        Assert.Throws<BlobException>(() => CDSlib.GetUserBlob(nina));
        // Writing name keys fails the same way as reading for a user with no configuration data.
        Assert.Throws<BlobException>(() => CDSlib.SetUserNameKeys(nina, source.m_NameKeySettings, source.m_iNumberOfNameKeys));
        // The failed write leaves the user's configuration data still empty.
        Assert.Empty(Entry("Nina New").GetUserConfigData());
    }
}
