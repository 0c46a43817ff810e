using System.Collections.Generic;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// Holds the application-wide view commands: display language and screen scale.
    /// </summary>
    public class ApplicationViewCommandSet
    {
        private SelectedCommandComponent<LanguageIndex> language;
        private CommandComponent applicationScale;
        private List<ICommandComponent> commands;

        /// <summary>
        /// Arguments are stored as given; the order of adding fixes the order All returns.
        /// </summary>
        public ApplicationViewCommandSet(SelectedCommandComponent<LanguageIndex> _language,
                                     CommandComponent _applicationScale)
        {
            language = _language;
            applicationScale = _applicationScale;
            commands = new List<ICommandComponent>();
            commands.Add(language);
            commands.Add(applicationScale);
        }

        /// <summary>
        /// Returns a new array on every call; the components inside are shared.
        /// </summary>
        public ICommandComponent[] All
        {
            get { return commands.ToArray(); }
        }

        public SelectedCommandComponent<LanguageIndex> LanguageCommand
        {
            get { return language; }
        }
        public CommandComponent ApplicationScaleCommand
        {
            get { return applicationScale; }
        }
    }
}
