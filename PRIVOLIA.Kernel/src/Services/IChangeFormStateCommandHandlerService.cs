using System;
using PRIVOLIA.Kernel.Plugin;

namespace CVK.Services
{
    /// <summary>
    /// Handles the <c>minimize "form"</c> and <c>maximize "form"</c> commands.
    /// </summary>
    public interface IChangeFormStateCommandHandlerService : ICVKService
    {
        /// <summary>
        /// Raised while a form is being minimized or maximized.
        /// </summary>
        event ChangeFormStateEventHandler ChangingState;

        /// <summary>
        /// Raised when a form has been minimized or shown.
        /// </summary>
        event ChangeFormStateEventHandler ChangeState;

        /// <summary>
        /// Reports the state of a form, raising the matching event.
        /// </summary>
        void ActionStatus(string formToProcess, CVKFormActionStatus status);
    }

    /// <summary>
    /// States of a form reported through <see cref="IChangeFormStateCommandHandlerService.ActionStatus"/>.
    /// </summary>
    public enum CVKFormActionStatus
    {
        Starting,
        Minimized,
        NotMinimized,
        BeingMinimized,
        BeingMaximized
    }

    /// <summary>
    /// Names the form and tells whether it goes to the minimized side.
    /// </summary>
    public class ChangeFormStateEventArgs : EventArgs
    {
        public ChangeFormStateEventArgs(string formName, bool minimizeAction)
        {
            FormName = formName;
            MinimizeAction = minimizeAction;
        }

        public string FormName { get; private set; }
        public bool MinimizeAction { get; private set; }
    }

    public delegate void ChangeFormStateEventHandler(object sender, ChangeFormStateEventArgs e);
}
