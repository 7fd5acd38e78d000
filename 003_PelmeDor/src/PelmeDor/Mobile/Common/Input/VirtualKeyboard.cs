/*
 * Shows a modal, top-most on-screen keyboard that edits the Text of a caller-supplied control
 * directly, one key at a time. ShowKeyboard builds and places the form, picks a panel through
 * IsNumeric and blocks in ShowDialog. The key handlers then append to, trim or clear
 * ParentControl.Text, so ParentControl must be set before any key is pressed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PelmeDor.Mobile.Common.Input
{
    public partial class VirtualKeyboard : Form
    {
        /// <summary>
        /// Set when a call shows the form and still set after it closes, so the next call only
        /// clears it and returns Cancel without showing anything.
        /// </summary>
        private static bool justReturned = false;

        public static DialogResult ShowKeyboard(Control parentControl, bool isNumeric, int top, int left, int width, int height)
        {
            if (!justReturned)
            {
                justReturned = true;
                using (VirtualKeyboard vk = new VirtualKeyboard())
                {
                    vk.ParentControl = parentControl;
                    vk.IsNumeric = isNumeric;

                    vk.Top = top;
                    vk.Left = left;
                    vk.Width = width;
                    vk.Height = height;

                    vk.ParentControl = parentControl;
                    // Blocks until the form closes; Done returns OK through the DialogResult set
                    // on its button.
                    return vk.ShowDialog();
                }
            }
            else
            {
                justReturned = false;
                return DialogResult.Cancel;
            }
        }

        public System.Windows.Forms.Control ParentControl { get; set; }

        /// <summary>
        /// Exactly one key panel is visible: true shows numericPanel and hides QWERTYPanel.
        /// </summary>
        public bool IsNumeric {
            get
            {
                return numericPanel.Visible;
            }
            set
            {
                numericPanel.Visible = value;
                QWERTYPanel.Visible = !value;
            }
        }

        public VirtualKeyboard()
        {
            InitializeComponent();
        }

        private void VirtualKeyboard_Load(object sender, EventArgs e)
        {
            Screen.ScaleHelper.ScaleContainer(this);
        }

        private void QWERTY_Click(object sender, EventArgs e)
        {
            Button clickedButton = sender as Button;
            // Reads the key from the button's Name, not its Text: "Q_Button" gives 'Q', so letters
            // are always upper-case.
            char letter = clickedButton.Name[0];
            ParentControl.Text += letter;
        }

        private void NUMERIC_Click(object sender, EventArgs e)
        {
            Button clickedButton = sender as Button;

            // Uses the Name's last character: "button7" gives '7'.
            char digit = clickedButton.Name[clickedButton.Name.Length - 1];
            ParentControl.Text += digit;
        }

        private void BS_Button_Click(object sender, EventArgs e)
        {
            if (ParentControl.Text.Length > 0)
            {
                ParentControl.Text = ParentControl.Text.Remove(ParentControl.Text.Length - 1, 1);
            }

        }

        private void RETURN_Button_Click(object sender, EventArgs e)
        {
            TextBox tb = ParentControl as TextBox;
            if (tb != null)
            {
                // Other targets get no newline, so RET does nothing there.
                if (tb.Multiline)
                {
                    ParentControl.Text += Environment.NewLine;
                }
            }
        }

        private void SwitchModeButton_Click(object sender, EventArgs e)
        {
            // Shared by both mode buttons; flipping both keeps exactly one panel visible.
            QWERTYPanel.Visible = !QWERTYPanel.Visible;
            numericPanel.Visible = !numericPanel.Visible;
        }

        private void spacebutton_Click(object sender, EventArgs e)
        {
            ParentControl.Text += " ";
        }

        private void button14_Click(object sender, EventArgs e)
        {
            ParentControl.Text += '.';
        }

        private void clearButton_Click(object sender, EventArgs e)
        {
            ParentControl.Text = "";
        }

        /// <summary>
        /// Closing comes from doneButton's DialogResult, not from this handler.
        /// </summary>
        private void doneButton_Click(object sender, EventArgs e)
        {

        }

        private void QWERTYPanel_GotFocus(object sender, EventArgs e)
        {

        }

    }
}
