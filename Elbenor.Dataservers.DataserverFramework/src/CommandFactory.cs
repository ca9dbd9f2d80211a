/*
 * Builds a registry from command name to concrete command type by scanning the entry and executing
 * assemblies once, at construction, and then creates fresh, parameterised command instances from
 * client text. Each concrete class that implements ICommand is instantiated once just to read its
 * CommandString. The entry assembly is scanned first, so its commands claim a name before the
 * framework's own. CreateCommand splits the name from its parameters, instantiates the registered
 * type, hands it this factory and passes the parameters to AcceptParameters.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Elbenor.Dataservers.DataserverFramework
{
    /// <summary>
    /// Keeps the assembly with the type, so instances are created from the assembly that defined
    /// them.
    /// </summary>
    internal class CommandLocation
    {
        public Type type;
        public Assembly assembly;

        public CommandLocation(Type type, Assembly assembly)
        {
            this.type = type;
            this.assembly = assembly;
        }
    }

    public class CommandFactory : ICommandFactory
    {
        private static readonly object Padlock = new object();

        private readonly Dictionary<string, CommandLocation> _commands;
        private IAssemblyLoader _assemblyLoader;

        /// <summary>
        /// Falls back to the default loader on first use; subclasses may override this.
        /// </summary>
        public virtual IAssemblyLoader GetAssemblyLoader() 
        {
            if (_assemblyLoader == null)
            {
                _assemblyLoader = new AssemblyLoader();
            }

            return _assemblyLoader;
        }

        private static CommandFactory _instance;
        /// <summary>
        /// The double-checked lock builds one shared instance with the default loader.
        /// </summary>
        public static CommandFactory Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (Padlock)
                    {
                        if (_instance == null)
                        {
                            _instance = new CommandFactory();
                        }
                    }
                }
                return _instance;
            }
        }
        /// <summary>
        /// Public so a loader can be injected; null falls back to the default. Names are matched
        /// case-insensitively using the current culture.
        /// </summary>
        public CommandFactory(IAssemblyLoader assemblyLoader)
        {
            _assemblyLoader = assemblyLoader ?? new AssemblyLoader();
            _commands = new Dictionary<string, CommandLocation>(StringComparer.CurrentCultureIgnoreCase);
            InitialiseCommands();
        }

        private CommandFactory() : this(new AssemblyLoader()) { }

        private void InitialiseCommands()
        {
            InitialiseCommands(GetAssemblyLoader().GetEntryAssembly());
            InitialiseCommands(GetAssemblyLoader().GetExecutingAssembly());
        }

        /// <summary>
        /// Types that are not Command subclasses, or that cannot be instantiated, are skipped; a
        /// duplicate CommandString keeps the first registration.
        /// </summary>
        private void InitialiseCommands(Assembly assembly) 
        {
            foreach (var type in assembly.GetTypes())
            {
                if ((type.IsClass) && (type.IsAbstract == false) && (type.GetInterface("ICommand") != null))
                {
                    object comObject = assembly.CreateInstance(type.FullName, true, BindingFlags.CreateInstance, null, null, null, null);
                    if (comObject != null)
                    {
                        Command command = comObject as Command;
                        if (command != null && !_commands.ContainsKey(command.CommandString))
                        {
                            _commands.Add(command.CommandString, new CommandLocation(type, assembly));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Accepts "NAME?a=1&amp;b=2" or "NAME a=1&amp;b=2", and '?' takes precedence. With more
        /// than one '?', only the text between the first two is kept as parameters. Returns null
        /// for an unknown name; each call returns a new instance.
        /// </summary>
        public virtual ICommand CreateCommand(string commandString)
        {
            string name = commandString;
            string parameters = string.Empty;
            if (commandString.IndexOf("?", StringComparison.Ordinal) >= 0)
            {
                string[] tmpArr = commandString.Split('?');
                name = tmpArr[0];
                parameters = tmpArr[1];
            }
            else if (commandString.IndexOf(" ", StringComparison.Ordinal) >= 0)
            {
                name = commandString.Split(' ')[0];
                parameters = commandString.Substring(name.Length + 1);
            }

            CommandLocation commandType = null;
            try
            {
                commandType = _commands[name];
            }
            catch (KeyNotFoundException)
            {
                // Ignored
            }
            if (commandType != null)
            {
                var obj = commandType.assembly.CreateInstance(commandType.type.FullName, true);
                if (obj == null)
                {
                    throw new NullReferenceException("Null Command instance. Unable to create necessary Command class.");
                }

                var command = (Command)obj;
                command.SetCommandFactory(this);
                command.AcceptParameters(parameters);
                return command;
            }

            return null;
        }

        /// <summary>
        /// Only a '?' suffix is stripped, so "NAME a=1" is looked up whole.
        /// </summary>
        public virtual bool CommandAvailable(string commandString)
        {
            int idx = commandString.IndexOf("?", StringComparison.Ordinal);
            if (idx >= 0)
            {
                commandString = commandString.Substring(0, idx);
            }
            return _commands.ContainsKey(commandString);
        }
    }
}
