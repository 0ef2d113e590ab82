/*
 * A StringWriter that mirrors everything written into a RichTextBox, running each update on the
 * control's thread through InvokeIfRequired. Every write replaces the box's whole text with the
 * accumulated buffer, then moves the caret and scrolls to show it.
 */
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

using OLib.ExtensionMethods;

namespace OLib
{
  public class ConsoleWriter : StringWriter
  {
    private RichTextBox TextBox;
    private Font NormalFont;
    private Font BoldFont;

    public ConsoleWriter(RichTextBox textBox)
    {
      TextBox = textBox;
      NormalFont = new Font("Verdana", 10, FontStyle.Regular);
      BoldFont = new Font("Verdana", 12, FontStyle.Bold);
    }

    public override void Write(string value)
    {
      TextBox.InvokeIfRequired(() => {
        base.Write(value);
        TextBox.Text = this.ToString();
        TextBox.Select(this.ToString().Length, 0);
        TextBox.ScrollToCaret();
      });
    }

    public override void WriteLine(string value)
    {
      TextBox.InvokeIfRequired(() => {
        base.WriteLine(value);
        TextBox.Text = this.ToString();
        // Find selects the first occurrence of the text, so when an earlier line is identical that
        // earlier line gets the font. Assigning Text resets content as plain text, so fonts set by
        // earlier calls do not survive the next write.
        TextBox.Find(value);
        TextBox.SelectionFont = NormalFont;
        TextBox.ScrollToCaret();
      });
    }

    public void WriteLineBold(string value)
    {
      TextBox.InvokeIfRequired(() => {
        base.WriteLine(value);
        TextBox.Text = this.ToString();
        TextBox.Find(value);
        // A new Font object is created on every call here, unlike WriteLine, which reuses
        // NormalFont.
        TextBox.SelectionFont = new Font(NormalFont, FontStyle.Bold);
        TextBox.ScrollToCaret();
      });
    }
  }
}
