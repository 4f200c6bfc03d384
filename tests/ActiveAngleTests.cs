/*
 * Runs the stub host's Main on scripted console input that adds a line, a line string and a shape,
 * then starts the key-in, clicks four points and resets. It then checks the console output and the
 * caption of a dialog.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Bentley.MstnPlatformNET;
using Xunit;

namespace JalveVex.Tests
{
    public class ActiveAngleTests
    {
        [Fact]
        public void KeyinStartsTheToolAndItsButtonsSetActiveAngleShowTheErrorBoxOrEmptyTheSelectionSet()
        {
            string caption = null;
            Timer timer = new Timer();
            // The first tick stops the timer, saves the caption of the first open form and closes
            // that form, so a modal error box cannot block the run.
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                caption = Application.OpenForms[0].Text;
                Application.OpenForms[0].Close();
            };
            timer.Start();
            StringWriter output = new StringWriter();
            Console.SetIn(new StringReader("line 0,0 10,10\nlinestring 30,0 35,5 20,0\nshape 0,20 10,20 10,30 0,30\n"
                + "jalvevex setactiveangle\ndata 5,5\ndata 30,0\ndata 50,50\ndata 5,25\nreset\n"));
            Console.SetOut(output);
            MicroStation.Main(new string[] { "JalveVex.dll" });
            Assert.Equal("Select a linear element to set Active Angle\naa=45\naa=180\nSelection set emptied\n", output.ToString());
            Assert.Equal("Error Setting Active Angle", caption);
        }
    }
}
