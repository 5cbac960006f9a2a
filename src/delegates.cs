using System;
using System.Windows.Data;

namespace Photooptimizer {
    /// <summary>
    /// Delegate for the creation of a binding object for the specified menu command.
    /// This is needed for item binding to the id of a command.
    /// </summary>
    /// <param name="command">The menu command.</param>
    /// <returns>The generated binding object.</returns>
    public delegate Binding getBindingFromCommand(classes.MainCommands command);
}
