/*
 * Reads the program's command-line arguments for a display language, files to open and a logging
 * switch. The language is settled once in the constructor, while the file list and the log switch
 * are worked out again from the stored arguments on each read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MiraTo.M3DApp
{
    public class CommandLineArgs
    {
        private const string OutputLogArg = "/log";
        private const string LanguageArg = "/language:";

        protected string[] args;

        public virtual LanguageType Language { get; } = LanguageType.Unknown;

        public CommandLineArgs(string[] _args)
        {
            args = _args;

            string lang = null;
            foreach (var arg in args)
            {
                // The prefix test ignores letter case, but the value is cut from the original
                // argument, so "/Language:en-US" yields "en-US". Only the first such argument
                // counts.
                if (arg.ToLower().StartsWith(LanguageArg))
                {
                    var startIndx = LanguageArg.Length;
                    var length = arg.Length;

                    lang = arg.Substring(startIndx, length - startIndx);
                    break;
                }
            }

            if (!string.IsNullOrEmpty(lang))
            {
                var langType = Languages.GetLanguageType(lang);
                int index;
                // A value that is not a known culture name is tried as an enum number, and it is
                // used only if it is a defined LanguageType value. Otherwise Language stays
                // Unknown.
                if (langType == LanguageType.Unknown && int.TryParse(lang, out index) &&
                    Enum.GetValues(typeof(LanguageType)).Cast<int>().Contains(index))
                    langType = (LanguageType)index;

                Language = langType;
            }
        }

        public virtual string[] OpenFileNames
        {
            get
            {
                var list = new List<string>();

                foreach (var a in args)
                {
                    // Every argument that names a file existing at the time of the read is
                    // returned, in argument order.
                    if (File.Exists(a))
                        list.Add(a);
                }

                return list.ToArray();
            }
        }
        public virtual bool OutputLog
        {
            get
            {
                foreach (var arg in args)
                {
                    if (arg.ToLower() == OutputLogArg)
                    {
                        return true;
                    }
                }

                return false;
            }
        }
    }
}
