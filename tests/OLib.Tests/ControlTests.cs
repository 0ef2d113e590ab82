/*
 * Hosts the timing program's WinForms controls in a shown form and drives them as a user would. It
 * fills the runner editor from the runner database, builds a badge reader definition from port and
 * type choices, and shows console output in a rich text box. Each test instance gets its own form,
 * which Dispose releases. Show adds a control to that form and pumps messages, so events raised by
 * showing it have run before the test reads or sets anything.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using OLib;
using OLib.BadgeReaders;
using Xunit;
using Environment = OLib.Environment;

namespace OLib.Tests
{
    /// <summary>The controls hosted in a shown form on Xvfb, as a timing program hosts them.</summary>
    public class ControlTests : IDisposable
    {
        readonly Form form = new Form();

        public void Dispose()
        {
            form.Dispose();
        }

        T Show<T>(T control) where T : Control
        {
            form.Controls.Add(control);
            form.Show();
            Application.DoEvents();
            return control;
        }

        static T Part<T>(Control control, string name) where T : Control
        {
            // Find also searches nested children; Single throws when the name matches no control
            // or more than one, so a renamed part fails the test at once.
            return (T)control.Controls.Find(name, true).Single();
        }

        [Fact]
        public void RunnerControlFillsFieldsFromTheDatabase()
        {
            string dir = Make.TempDir();
            Make.Competition(dir, Make.Race(dir, "Sat", null, null));
            Environment.RunnersDb.AddRange(new[] {
                Make.Runner(501, "DUPONT", "Anne", 1990, Runner.RunnerSex.F, "ASUB"),
                Make.Runner(602, "MARTIN", "Luc", 1970, Runner.RunnerSex.M, "HOC"),
                Make.Runner(603, "MARTIN", "Paul", 1985, Runner.RunnerSex.M, "NOR") });
            var control = Show(new RunnerControl());
            var lastName = Part<ComboBox>(control, "comboBoxLastName");
            var firstName = Part<ComboBox>(control, "comboBoxFirstName");
            var club = Part<ComboBox>(control, "comboBoxClub");
            var category = Part<ComboBox>(control, "comboBoxRaceCategory");

            control.SetRunner(null);
            // Each last name is listed once, so the two MARTIN runners give a single entry.
            Assert.Equal(new[] { "DUPONT", "MARTIN" }, lastName.Items.Cast<string>());

            lastName.Text = "DUPONT";
            // Choosing a last name fills the other fields from the first runner with that name,
            // including the category the control works out, D35 for Anne.
            Assert.Equal("Anne", firstName.Text);
            Assert.Equal("ASUB", club.Text);
            Assert.Equal("1990", control.textBoxBirthYear.Text);
            Assert.Equal("D35", category.SelectedItem);
            Assert.True(control.radioButtonFemale.Checked);
            Assert.Equal("501", control.textBoxBadgeNumber.Text);
            Assert.Equal("id501", control.textBoxRunnerId.Text);

            lastName.Text = "MARTIN";
            // With two runners of that name, the first-name list offers both and the first, Luc,
            // is taken.
            Assert.Equal(new[] { "Luc", "Paul" }, firstName.Items.Cast<string>());
            Assert.Equal("Luc", firstName.Text);

            // Focus leaves the badge box and messages are pumped so its leave handling runs; that
            // looks up badge 603 and fills Paul's details.
            control.textBoxBadgeNumber.Focus();
            control.textBoxBadgeNumber.Text = "603";
            lastName.Focus();
            Application.DoEvents();
            Assert.Equal("Paul", firstName.Text);
            Assert.Equal("NOR", club.Text);
            Assert.Equal("1985", control.textBoxBirthYear.Text);

            // Editing the birth year recomputes the category, 2012 giving H-14; picking D21
            // afterwards switches the sex to female.
            control.textBoxBirthYear.Text = "2012";
            Assert.Equal("H-14", category.SelectedItem);
            category.SelectedItem = "D21";
            Assert.True(control.radioButtonFemale.Checked);

            // With the birth year blank, GetRunner uses 25 years before the current year, and the
            // sex follows the D21 category rather than the runner's record.
            control.textBoxBirthYear.Text = "";
            var runner = control.GetRunner();
            Assert.Equal(new object[] { "MARTIN", "Paul", "NOR", DateTime.Now.Year - 25, Runner.RunnerSex.F, 603, "D21", "id603", Runner.CreationSource.Course },
                new object[] { runner.LastName, runner.FirstName, runner.Club, runner.BirthYear, runner.Sex, runner.BadgeNumber, runner.RaceCategory, runner.IdString, runner.Creation });

            // A new runner's details stay when the badge field is left with a badge that no runner has.
            lastName.Text = "NOUVEAU";
            control.textBoxBirthYear.Text = "1980";
            club.Text = "XYZ";
            control.textBoxBadgeNumber.Focus();
            control.textBoxBadgeNumber.Text = "999";
            lastName.Focus();
            Application.DoEvents();
            Assert.Equal(new[] { "1980", "XYZ" }, new[] { control.textBoxBirthYear.Text, club.Text });

            // A badge set from code is shown and locked against editing.
            control.SetBadgeNumber(777);
            Assert.False(control.textBoxBadgeNumber.Enabled);
            Assert.Equal("777", control.textBoxBadgeNumber.Text);

            // On a new form: a sex chosen before any category, then a man set.
            var fresh = Show(new RunnerControl());
            fresh.radioButtonFemale.Checked = true;
            // The runner's own sex must win over the radio button chosen before.
            fresh.SetRunner(Environment.RunnersDb.First(r => r.LastName == "MARTIN"));
            Assert.Equal(Runner.RunnerSex.M, fresh.GetRunner().Sex);
        }

        [Fact]
        public void ReaderSelectorBuildsTheChosenDefinition()
        {
            // With simulator options off, only the two reader types Emit and Sport Ident are
            // offered.
            BadgeReaderFactory.ShowSimulatorOptions = false;
            BadgeReaderSelector selector;
            try
            {
                // The fake port exists only while the selector is built and is removed in finally,
                // so the list checked below is the one read at construction.
                Make.RegisterPorts("COM7", "USB Serial Port (COM7)");
                selector = Show(new BadgeReaderSelector());
            }
            finally
            {
                Make.UnregisterPorts();
            }
            var ports = Part<ComboBox>(selector, "comboBoxSerialPort");
            var types = Part<ComboBox>(selector, "comboBoxReaderType");
            Assert.Equal("Not connected", ports.GetItemText(ports.Items[0]));
            Assert.Contains("COM7 - USB Serial Port (COM7)", ports.Items.Cast<object>().Select(ports.GetItemText));
            Assert.Equal(new[] { "Emit", "Sport Ident" }, types.Items.Cast<object>().Select(types.GetItemText));

            var changes = new List<BadgeReaderDefinition>();
            selector.DefinitionChanged += definition => changes.Add(definition);
            // Without a port there is no definition.
            selector.SerialPort = null;
            Assert.Null(selector.ReaderDefinition);
            selector.SerialPort = "COM7";
            // With a port set, choosing the second type raises DefinitionChanged with SportIdent
            // on COM7.
            types.SelectedIndex = 1;
            Assert.Equal("SportIdent,COM7", changes.Last().ToString());
            Assert.Equal("SportIdent,COM7", selector.ReaderDefinition.ToString());

            // Setting a definition updates both choices; clearing the port then raises
            // DefinitionChanged with null.
            selector.ReaderDefinition = new BadgeReaderDefinition(BadgeReaderDefinition.Type.Emit, "COM7");
            Assert.Equal("Emit", types.Text);
            Assert.Equal("COM7", selector.SerialPort);
            selector.SerialPort = null;
            Assert.Null(changes.Last());
        }

        [Fact]
        public void ConsoleWriterShowsConsoleOutput()
        {
            var box = Show(new RichTextBox());
            var previous = Console.Out;
            var writer = new ConsoleWriter(box);
            Console.SetOut(writer);
            try
            {
                Console.WriteLine("Première ligne");
                writer.WriteLineBold("En gras");
                // The box belongs to the test thread, so this thread keeps pumping messages until
                // the writer thread ends, letting that write reach the box.
                var thread = new Thread(() => Console.WriteLine("Depuis un autre fil"));
                thread.Start();
                while (thread.IsAlive)
                    Application.DoEvents();
            }
            finally
            {
                Console.SetOut(previous);
            }
            // Carriage returns are dropped before splitting, and the trailing empty item comes
            // from the newline after the last line.
            Assert.Equal(new[] { "Première ligne", "En gras", "Depuis un autre fil", "" }, box.Text.Replace("\r", "").Split('\n'));
        }
    }
}
