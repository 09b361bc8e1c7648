namespace CUDLR
{
    /// <summary>
    /// A command that is pending execution.
    /// </summary>
    internal struct QueuedCommand
    {
        /// <summary>
        /// A reference to the commands CommandAttribute object.
        /// This holds the commands [Command()] info.
        /// </summary>
        public CommandAttribute command;
        /// <summary>
        /// Args to be passed to the command when it is executed.
        /// </summary>
        public string[] args;
    }
}
