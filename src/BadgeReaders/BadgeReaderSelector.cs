/*
 * A user control that lets the user pick a serial port and a reader make, and turns the two
 * choices into a reader definition. Both drop-down lists are bound in the constructor, one to the
 * system's serial ports and one to the factory's type list. Any change of selection in either
 * raises DefinitionChanged with a freshly built definition, which is null while no port is chosen.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace OLib.BadgeReaders
{
    public partial class BadgeReaderSelector : UserControl
    {
        public string Title
        {
            get
            {
                return groupBoxTitle.Text;
            }
            set
            {
                groupBoxTitle.Text = value;
            }
        }

        public string SerialPort
        {
            get
            {
                return (string) comboBoxSerialPort.SelectedValue;
            }
            // A null port selects the "Not connected" entry, which the ReaderDefinition getter
            // treats as no reader.
            set
            {
                if (value != null)
                    comboBoxSerialPort.SelectedValue = value;
                else
                    comboBoxSerialPort.SelectedValue = "Not connected";
            }
        }

        public BadgeReaderDefinition ReaderDefinition
        {
            get
            {
                // Returns null for "Not connected". Otherwise the selected type is paired with the
                // port value, even when the type is Simulator, so no data file path is carried.
                if ((string)comboBoxSerialPort.SelectedValue == "Not connected")
                    return null;
                return new BadgeReaderDefinition(
                    (BadgeReaderDefinition.Type)comboBoxReaderType.SelectedValue, 
                    (string)comboBoxSerialPort.SelectedValue);
            }
            set
            {
                comboBoxReaderType.SelectedValue = value.ReaderType;
                // A null port leaves the current port choice untouched, so setting a simulator
                // definition changes only the type.
                if (value.ComPort != null)
                {
                    comboBoxSerialPort.SelectedValue = value.ComPort;
                }
            }
        }

        public delegate void DefinitionChangedHandler(BadgeReaderDefinition newDefinition);
        public event DefinitionChangedHandler DefinitionChanged;
        
        public BadgeReaderSelector()
        {
            InitializeComponent();
            comboBoxSerialPort.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxSerialPort.DataSource = Win32Device.GetAllCOMPorts(true);
            comboBoxSerialPort.DisplayMember = "fullName";
            comboBoxSerialPort.ValueMember = "name";

            comboBoxReaderType.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxReaderType.DataSource = BadgeReaderFactory.GetAllTypes();
            comboBoxReaderType.DisplayMember = "Description";
            comboBoxReaderType.ValueMember = "Type";
        }

        private void comboBoxSerialPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (DefinitionChanged != null)
                DefinitionChanged(ReaderDefinition);
        }

        private void comboBoxReaderType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (DefinitionChanged != null)
                DefinitionChanged(ReaderDefinition);
        }
       
    }
}
