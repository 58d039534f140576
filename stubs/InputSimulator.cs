// Stand-in for injecting a pointer button press or release into the operating system (on
// Windows, user32's SendInput puts it in the system's input queue as if the user clicked):
// nothing here can reach other programs' input, so it records the button, the direction and the
// cursor position it was given.
using System.Collections.Generic;
using System.Drawing;
using CVK.Services;

namespace PRIVOLIA.StandardPlugins
{
    /// <summary>
    /// One press or release handed to <see cref="InputSimulator"/>.
    /// </summary>
    public class SimulatedButton
    {
        public SimulatedButton(ButtonInfo button, bool down, Point position)
        {
            Button = button;
            Down = down;
            Position = position;
        }

        public ButtonInfo Button { get; private set; }
        public bool Down { get; private set; }
        public Point Position { get; private set; }
    }

    /// <summary>
    /// Takes the simulated presses of the pointer device driver.
    /// </summary>
    public static class InputSimulator
    {
        /// <summary>
        /// The presses and releases given so far, oldest first.
        /// </summary>
        public static readonly List<SimulatedButton> Recorded = new List<SimulatedButton>();

        public static void SimulateButton(ButtonInfo button, bool down, Point position)
        {
            Recorded.Add(new SimulatedButton(button, down, position));
        }
    }
}
