/*
 * A WinForms user control for entering or editing one runner: last name, first name, birth year,
 * sex, club, race category and badge number. Typing or choosing a name, or leaving the badge box,
 * searches the shared Environment.RunnersDb list and fills the other fields from the matching
 * runners. Changing sex, birth year or category updates the linked field, and the
 * disableGuiEventHandlers flag stops those updates from triggering each other. Callers set up the
 * control with SetBadgeType, SetRunner or SetBadgeNumber, then read the edited values back as a
 * new Runner with GetRunner.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using OLib.BadgeReaders;

namespace OLib
{
    public class RunnerControl : UserControl
    {
        /// <summary>
        /// When true, searches never overwrite the badge text box, and InitializeFields disables
        /// that box.
        /// </summary>
        private bool forceBadgeNumber_;
        private int initialBadgeNumber_;
        private Runner initialRunner_;
        private BadgeReaderDefinition.Type badgeType_;
        /// <summary>
        /// Set while code writes to the controls, so the change handlers ignore those writes and do
        /// not search again or rewrite other fields.
        /// </summary>
        private bool disableGuiEventHandlers;

        private System.ComponentModel.IContainer components;
        public TextBox textBoxRunnerId;
        private ComboBox comboBoxFirstName;
        private ComboBox comboBoxLastName;
        private ComboBox comboBoxRaceCategory;
        private Label label7;
        private Label label6;
        private ComboBox comboBoxClub;
        private Label label5;
        public TextBox textBoxBadgeNumber;
        private Label labelBadgeNumber;
        public TextBox textBoxBirthYear;
        public RadioButton radioButtonFemale;
        public RadioButton radioButtonMale;
        private Label label3;
        private Label label2;
        private Label label1;

        public RunnerControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A runner with a positive badge number fixes the badge field; null or a badge number of 0
        /// or less leaves it editable. The combo lists are rebuilt on each call.
        /// </summary>
        public void SetRunner(Runner runner)
        {
            initialRunner_ = runner;

            if (runner != null && runner.BadgeNumber > 0)
                forceBadgeNumber_ = true;
            else
                forceBadgeNumber_ = false;

            InitializeFields();
        }

        /// <summary>
        /// Builds a new Runner from the current control values and does not change initialRunner_.
        /// </summary>
        public Runner GetRunner()
        {
            Runner runner = new Runner();
            runner.FirstName = comboBoxFirstName.Text;
            runner.LastName = comboBoxLastName.Text;
            int birthYear;

            if (Int32.TryParse(textBoxBirthYear.Text, out birthYear) && birthYear > 0) {
                runner.BirthYear = birthYear;
            }
            else { // Assume adult
                // Both unparsable text and values of 0 or less fall through here, so an empty box
                // gives the current year minus 25.
                runner.BirthYear = DateTime.Now.Year - 25;
            }
            
            if (radioButtonMale.Checked)
                runner.Sex = Runner.RunnerSex.M;
            else
                runner.Sex = Runner.RunnerSex.F;

            int badgeNumber;

            // If the text does not parse, BadgeNumber is not assigned and keeps whatever value a
            // new Runner starts with.
            if (Int32.TryParse(textBoxBadgeNumber.Text, out badgeNumber))
            {
                runner.BadgeNumber = badgeNumber;
            }

            runner.Creation = Runner.CreationSource.Course;
            runner.Club = comboBoxClub.Text;
            runner.RaceCategory = comboBoxRaceCategory.Text;
            runner.IdString = textBoxRunnerId.Text;

            return runner;
        }

        /// <summary>
        /// Only the label changes, and only for the three listed reader types; any other type
        /// leaves the previous label text.
        /// </summary>
        public void SetBadgeType(BadgeReaderDefinition.Type badgeType)
        {
            badgeType_ = badgeType;

            switch (badgeType)
            {
                case BadgeReaderDefinition.Type.Emit:
                    labelBadgeNumber.Text = "N° Emit";
                    break;
                case BadgeReaderDefinition.Type.Simulator:
                    labelBadgeNumber.Text = "N° Badge (sim)";
                    break;
                case BadgeReaderDefinition.Type.SportIdent:
                    labelBadgeNumber.Text = "N° SPORTident";
                    break;
            }
        }

        /// <summary>
        /// Fixes the badge field to the given number. It is shown only when no initial runner is
        /// set, because InitializeFields prefers initialRunner_'s badge number.
        /// </summary>
        public void SetBadgeNumber(int badgeNumber)
        {
            initialBadgeNumber_ = badgeNumber;
            forceBadgeNumber_ = true;
            InitializeFields();
        }

        /// <summary>
        /// Rebuilds the last name, category and club lists, then shows initialRunner_ or, without
        /// one, initialBadgeNumber_.
        /// </summary>
        protected void InitializeFields()
        {   
            if (forceBadgeNumber_)
            {
                // The box is only disabled here and is never re-enabled in this class, so a later
                // SetRunner with no badge still leaves it disabled.
                textBoxBadgeNumber.Enabled = false;
            }
            
            // Fill the combo boxes.
            comboBoxLastName.Items.Clear();

            // Sorts the shared runner list in place by last name, which changes the list's order
            // for every other user of it.
            Environment.RunnersDb.Sort((a,b) => a.LastName.CompareTo(b.LastName));

            var uniqueLastNames = from r in Environment.RunnersDb orderby r.LastName select r.LastName;
            
            foreach (string lastName in uniqueLastNames.Distinct())
            {
                comboBoxLastName.Items.Add(lastName);
            }

            comboBoxRaceCategory.Items.Clear();

            foreach (string cat in Ranking.CategoryRankingList)
            {
                comboBoxRaceCategory.Items.Add(cat);
            }

            comboBoxClub.Items.Clear();

            var uniqueClubs = from r in Environment.RunnersDb orderby r.Club select r.Club;

            foreach (string club in uniqueClubs.Distinct())
            {
                comboBoxClub.Items.Add(club);
            }

            // Setting the combo text below would otherwise fire the last name handlers, which
            // would search the database and overwrite the values being restored.
            disableGuiEventHandlers = true;

            if (initialRunner_ != null)
            {
                comboBoxLastName.Text = initialRunner_.LastName;
                comboBoxFirstName.Text = initialRunner_.FirstName;
                textBoxBirthYear.Text = initialRunner_.BirthYear.ToString();
                comboBoxClub.Text = initialRunner_.Club;
                comboBoxRaceCategory.SelectedItem = initialRunner_.RaceCategory;

                if (initialRunner_.Sex == Runner.RunnerSex.F)
                    radioButtonFemale.Checked = true;
                else
                    radioButtonMale.Checked = true;

                textBoxBadgeNumber.Text = initialRunner_.BadgeNumber.ToString();
            }

            else
            {
                // initialBadgeNumber_ is 0 unless SetBadgeNumber was called, so a fresh control
                // shows "0".
                textBoxBadgeNumber.Text = initialBadgeNumber_.ToString();
            }

            disableGuiEventHandlers = false;
            comboBoxLastName.Focus();
        }

        /// <summary>
        /// Fills the fields from selectedRunner, or from the first runner in runners if none is
        /// given. The first name list gets the distinct first names of all the matches. runners may
        /// be a deferred query, so it is evaluated again on each Count and First.
        /// </summary>
        private void UpdateFields(
            System.Collections.Generic.IEnumerable<Runner> runners,
            Runner selectedRunner = null)
        {
            disableGuiEventHandlers = true;

            try
            {
                // No runner found in the database
                if (runners.Count() == 0)
                {
                    comboBoxFirstName.Items.Clear();
                    textBoxBirthYear.Text = "";
                    textBoxRunnerId.Text = "";
                    comboBoxClub.Text = null;
                    comboBoxRaceCategory.Text = "H21";

                    disableGuiEventHandlers = false;
                    return;
                }

                if (selectedRunner == null)
                {
                    selectedRunner = runners.First();

                }

                // When there's only one match we can fill in all the fields at once.
                if (runners.Count() == 1)
                {
                    comboBoxLastName.SelectedItem = selectedRunner.LastName;
                    comboBoxFirstName.Items.Clear();

                    if (selectedRunner.FirstName != null)
                    {
                        comboBoxFirstName.Items.Add(selectedRunner.FirstName);
                        comboBoxFirstName.SelectedIndex = 0;
                    }
                }
                else // Allow also for selecting first name
                {
                    // A badge number the caller fixed is not overwritten here, and the same check
                    // guards the copy below.
                    if (!forceBadgeNumber_)
                    {
                        textBoxBadgeNumber.Text = selectedRunner.BadgeNumber.ToString();
                    }

                    var uniqueFirstNames = from r in runners orderby r.FirstName select r.FirstName;

                    comboBoxFirstName.Items.Clear();

                    foreach (string firstName in uniqueFirstNames.Distinct())
                    {
                        comboBoxFirstName.Items.Add(firstName);
                    }

                    // This evaluates the query again. The text is only set when there is a first
                    // name to show.
                    if (uniqueFirstNames.Count() > 0 && selectedRunner.FirstName != null)
                    {
                        comboBoxFirstName.Text = selectedRunner.FirstName;
                    }
                }

                if (selectedRunner.Club != null)
                {
                    comboBoxClub.Text = selectedRunner.Club;
                }

                if (selectedRunner.IdString != null)
                {
                    textBoxRunnerId.Text = selectedRunner.IdString;
                }

                textBoxBirthYear.Text = selectedRunner.BirthYear.ToString();

                if (!forceBadgeNumber_)
                {
                    textBoxBadgeNumber.Text = selectedRunner.BadgeNumber.ToString();
                }

                comboBoxRaceCategory.SelectedItem = selectedRunner.RaceCategory;
                radioButtonMale.Checked = (selectedRunner.Sex == Runner.RunnerSex.M);
                radioButtonFemale.Checked = (selectedRunner.Sex == Runner.RunnerSex.F);
            }

            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }

            finally
            {
                disableGuiEventHandlers = false;
            }
        }

        /// <summary>
        /// Uses an exact, case-sensitive match on the last name. If there is no match, the other
        /// fields are reset to defaults: no first names, male, category "H21", and badge "0" unless
        /// the badge is fixed.
        /// </summary>
        private void comboBoxLastName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!disableGuiEventHandlers) {
                var foundRunners = from r in Environment.RunnersDb where
                                       r.LastName.Equals(comboBoxLastName.Text) select r;

                if (foundRunners.Count() > 0)
                {
                    UpdateFields(foundRunners);
                }

                else
                {
                    disableGuiEventHandlers = true;
                    comboBoxFirstName.Items.Clear();
                    comboBoxFirstName.Text = null;
                    textBoxBirthYear.Text = "";
                    textBoxRunnerId.Text = "";
                    comboBoxClub.Text = null;
                    comboBoxRaceCategory.Text = "H21";
                    radioButtonFemale.Checked = false;
                    radioButtonMale.Checked = true;

                    if (!forceBadgeNumber_)
                    {
                        textBoxBadgeNumber.Text = "0";
                    }

                    disableGuiEventHandlers = false;
                }
            }
        }

        /// <summary>
        /// Makes each keystroke in the last name box run the same search as picking from the list.
        /// </summary>
        private void comboBoxLastName_TextChanged(object sender, EventArgs e)
        {
            comboBoxLastName_SelectedIndexChanged(sender, e);
        }

        /// <summary>
        /// Both SelectedIndexChanged and TextChanged of the first name box are wired to this
        /// handler, and it searches on last name plus first name together.
        /// </summary>
        private void comboBoxFirstName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!disableGuiEventHandlers) {
                var foundRunners = from r in Environment.RunnersDb where
                                       r.LastName.Equals(comboBoxLastName.Text) &&
                                   r.FirstName.Equals(comboBoxFirstName.Text) select r;

                if (foundRunners.Count() > 0)
                    UpdateFields(foundRunners);

                else // This is likely a new runner, so don't clear out the last name.
                {
                    disableGuiEventHandlers = true;
                    textBoxBirthYear.Text = "";
                    textBoxRunnerId.Text = "";
                    comboBoxClub.Text = null;
                    comboBoxRaceCategory.Text = "H21";
                    radioButtonMale.Checked = true;
                    disableGuiEventHandlers = false;
                }
            }
        }

        /// <summary>
        /// Both radio buttons are wired here. It swaps the category letter to match the new sex:
        /// "D21" becomes "H21" when male is checked, and "H21" becomes "D21" when female is
        /// checked. Every occurrence of the letter is replaced.
        /// </summary>
        private void radioButtonMaleFemale_CheckedChanged(object sender, EventArgs e)
        {
            // Without a selected category there is nothing to convert. The flag stops the category
            // handler from setting the radio buttons back.
            if (!disableGuiEventHandlers && comboBoxRaceCategory.SelectedItem != null) {
                disableGuiEventHandlers = true;
                // Change gender
                if (radioButtonMale.Checked)
                {
                    string cat = ((string) comboBoxRaceCategory.SelectedItem).Replace("D", "H");
                    comboBoxRaceCategory.SelectedItem = cat;
                }
                else
                {
                    string cat = ((string) comboBoxRaceCategory.SelectedItem).Replace("H", "D");
                    comboBoxRaceCategory.SelectedItem = cat;
                }

                disableGuiEventHandlers = false;
            }
        }

        private void textBoxBirthYear_TextChanged(object sender, EventArgs e)
        {
            if (!disableGuiEventHandlers)
            {
                disableGuiEventHandlers = true;
                // Change category depending on age
                int birthYear;

                // Unparsable text falls back to 30 years before the competition date's year. For
                // example, an empty box during a competition in year Y uses Y minus 30.
                if (!Int32.TryParse(textBoxBirthYear.Text, out birthYear))
                {
                    birthYear = (Environment.Competition.Definition.Date.Year - 30);
                }

                // Runner.GetCategory works out the category from the year and the currently
                // checked sex.
                comboBoxRaceCategory.SelectedItem = Runner.GetCategory(birthYear,
                    radioButtonFemale.Checked ? Runner.RunnerSex.F : Runner.RunnerSex.M);

                disableGuiEventHandlers = false;
            }
        }

        private void comboBoxRaceCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!disableGuiEventHandlers) {
                disableGuiEventHandlers = true;
                // Change Male/Female radiobutton
                if (((string) comboBoxRaceCategory.SelectedItem).Contains("D"))
                {
                    radioButtonFemale.Checked = true;
                }
                else
                {
                    radioButtonMale.Checked = true;
                }

                disableGuiEventHandlers = false;
            }
        }

        private void textBoxBadgeNumber_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs on focus loss whether or not the flag is set. A nonzero badge fixes the badge
        /// field, while 0 or unparsable text releases it. Because the badge is fixed before
        /// UpdateFields runs, the typed number is kept while the other fields are filled from the
        /// runners who have that badge.
        /// </summary>
        private void textBoxBadgeNumber_Leave(object sender, EventArgs e)
        {
            int badgeNumber = 0;
            Int32.TryParse(textBoxBadgeNumber.Text, out badgeNumber);

            if (badgeNumber != 0)
            {
                forceBadgeNumber_ = true;
            }
            else
            {
                forceBadgeNumber_ = false;
            }

            var badgeRunners = Environment.RunnersDb.Where(r => r.BadgeNumber == badgeNumber);
            if (badgeNumber != 0 && badgeRunners.Any())
                UpdateFields(badgeRunners);
        }

        /// <summary>
        /// Letters typed into the last name box are converted to upper case. Searches compare
        /// exactly, so this case must match how names are stored.
        /// </summary>
        private void ComboBoxLastName_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (Char.IsLetter(e.KeyChar))
            {
                e.KeyChar = Char.ToUpper(e.KeyChar);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates, positions and wires the child controls. The category list is a DropDownList, so
        /// only its items can be selected. The last name box suggests completions from its own
        /// items, and the badge box converts typed text to upper case.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBoxRunnerId = new TextBox();
            this.comboBoxFirstName = new ComboBox();
            this.comboBoxLastName = new ComboBox();
            this.comboBoxRaceCategory = new ComboBox();
            this.label7 = new Label();
            this.label6 = new Label();
            this.comboBoxClub = new ComboBox();
            this.label5 = new Label();
            this.textBoxBadgeNumber = new TextBox();
            this.labelBadgeNumber = new Label();
            this.textBoxBirthYear = new TextBox();
            this.radioButtonFemale = new RadioButton();
            this.radioButtonMale = new RadioButton();
            this.label3 = new Label();
            this.label2 = new Label();
            this.label1 = new Label();
            this.SuspendLayout();
            // 
            // textBoxRunnerId
            // 
            this.textBoxRunnerId.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.textBoxRunnerId.Enabled = false;
            this.textBoxRunnerId.Location = new System.Drawing.Point(111, 136);
            this.textBoxRunnerId.Name = "textBoxRunnerId";
            this.textBoxRunnerId.Size = new System.Drawing.Size(191, 20);
            this.textBoxRunnerId.TabIndex = 33;
            // 
            // comboBoxFirstName
            // 
            this.comboBoxFirstName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.comboBoxFirstName.FormattingEnabled = true;
            this.comboBoxFirstName.Location = new System.Drawing.Point(111, 56);
            this.comboBoxFirstName.Name = "comboBoxFirstName";
            this.comboBoxFirstName.Size = new System.Drawing.Size(191, 21);
            this.comboBoxFirstName.TabIndex = 23;
            this.comboBoxFirstName.SelectedIndexChanged += new EventHandler(this.comboBoxFirstName_SelectedIndexChanged);
            this.comboBoxFirstName.TextChanged += new EventHandler(this.comboBoxFirstName_SelectedIndexChanged);
            // 
            // comboBoxLastName
            // 
            this.comboBoxLastName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.comboBoxLastName.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.comboBoxLastName.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.comboBoxLastName.FormattingEnabled = true;
            this.comboBoxLastName.Location = new System.Drawing.Point(111, 32);
            this.comboBoxLastName.Name = "comboBoxLastName";
            this.comboBoxLastName.Size = new System.Drawing.Size(191, 21);
            this.comboBoxLastName.TabIndex = 22;
            this.comboBoxLastName.SelectedIndexChanged += new EventHandler(this.comboBoxLastName_SelectedIndexChanged);
            this.comboBoxLastName.TextChanged += new EventHandler(this.comboBoxLastName_TextChanged);
            this.comboBoxLastName.KeyPress += new KeyPressEventHandler(this.ComboBoxLastName_KeyPress);
            // 
            // comboBoxRaceCategory
            // 
            this.comboBoxRaceCategory.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.comboBoxRaceCategory.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxRaceCategory.FormattingEnabled = true;
            this.comboBoxRaceCategory.Location = new System.Drawing.Point(111, 173);
            this.comboBoxRaceCategory.Name = "comboBoxRaceCategory";
            this.comboBoxRaceCategory.Size = new System.Drawing.Size(191, 21);
            this.comboBoxRaceCategory.TabIndex = 26;
            this.comboBoxRaceCategory.SelectedIndexChanged += new EventHandler(this.comboBoxRaceCategory_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(3, 176);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(102, 13);
            this.label7.TabIndex = 32;
            this.label7.Text = "Catégorie de course";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(3, 139);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(46, 13);
            this.label6.TabIndex = 31;
            this.label6.Text = "N° affilié";
            // 
            // comboBoxClub
            // 
            this.comboBoxClub.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.comboBoxClub.FormattingEnabled = true;
            this.comboBoxClub.Location = new System.Drawing.Point(111, 106);
            this.comboBoxClub.Name = "comboBoxClub";
            this.comboBoxClub.Size = new System.Drawing.Size(191, 21);
            this.comboBoxClub.TabIndex = 25;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(2, 110);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(28, 13);
            this.label5.TabIndex = 30;
            this.label5.Text = "Club";
            // 
            // textBoxBadgeNumber
            // 
            this.textBoxBadgeNumber.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.textBoxBadgeNumber.CharacterCasing = CharacterCasing.Upper;
            this.textBoxBadgeNumber.Location = new System.Drawing.Point(111, 10);
            this.textBoxBadgeNumber.Name = "textBoxBadgeNumber";
            this.textBoxBadgeNumber.Size = new System.Drawing.Size(191, 20);
            this.textBoxBadgeNumber.TabIndex = 20;
            this.textBoxBadgeNumber.TextChanged += new EventHandler(this.textBoxBadgeNumber_TextChanged);
            this.textBoxBadgeNumber.Leave += new EventHandler(this.textBoxBadgeNumber_Leave);
            // 
            // labelBadgeNumber
            // 
            this.labelBadgeNumber.AutoSize = true;
            this.labelBadgeNumber.Location = new System.Drawing.Point(2, 11);
            this.labelBadgeNumber.Name = "labelBadgeNumber";
            this.labelBadgeNumber.Size = new System.Drawing.Size(53, 13);
            this.labelBadgeNumber.TabIndex = 29;
            this.labelBadgeNumber.Text = "N° Badge";
            // 
            // textBoxBirthYear
            // 
            this.textBoxBirthYear.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.textBoxBirthYear.Location = new System.Drawing.Point(111, 79);
            this.textBoxBirthYear.Name = "textBoxBirthYear";
            this.textBoxBirthYear.Size = new System.Drawing.Size(191, 20);
            this.textBoxBirthYear.TabIndex = 24;
            this.textBoxBirthYear.TextChanged += new EventHandler(this.textBoxBirthYear_TextChanged);
            // 
            // radioButtonFemale
            // 
            this.radioButtonFemale.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.radioButtonFemale.AutoSize = true;
            this.radioButtonFemale.Location = new System.Drawing.Point(122, 224);
            this.radioButtonFemale.Name = "radioButtonFemale";
            this.radioButtonFemale.Size = new System.Drawing.Size(59, 17);
            this.radioButtonFemale.TabIndex = 28;
            this.radioButtonFemale.TabStop = true;
            this.radioButtonFemale.Text = "Femme";
            this.radioButtonFemale.UseVisualStyleBackColor = true;
            this.radioButtonFemale.CheckedChanged += new EventHandler(this.radioButtonMaleFemale_CheckedChanged);
            // 
            // radioButtonMale
            // 
            this.radioButtonMale.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.radioButtonMale.AutoSize = true;
            this.radioButtonMale.Location = new System.Drawing.Point(122, 201);
            this.radioButtonMale.Name = "radioButtonMale";
            this.radioButtonMale.Size = new System.Drawing.Size(61, 17);
            this.radioButtonMale.TabIndex = 27;
            this.radioButtonMale.TabStop = true;
            this.radioButtonMale.Text = "Homme";
            this.radioButtonMale.UseVisualStyleBackColor = true;
            this.radioButtonMale.CheckedChanged += new EventHandler(this.radioButtonMaleFemale_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(2, 84);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(104, 13);
            this.label3.TabIndex = 21;
            this.label3.Text = "Année de naissance";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(2, 59);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(43, 13);
            this.label2.TabIndex = 19;
            this.label2.Text = "Prénom";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(2, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(29, 13);
            this.label1.TabIndex = 18;
            this.label1.Text = "Nom";
            // 
            // RunnerControl
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.textBoxRunnerId);
            this.Controls.Add(this.comboBoxFirstName);
            this.Controls.Add(this.comboBoxLastName);
            this.Controls.Add(this.comboBoxRaceCategory);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.comboBoxClub);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.textBoxBadgeNumber);
            this.Controls.Add(this.labelBadgeNumber);
            this.Controls.Add(this.textBoxBirthYear);
            this.Controls.Add(this.radioButtonFemale);
            this.Controls.Add(this.radioButtonMale);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "RunnerControl";
            this.Size = new System.Drawing.Size(313, 252);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
