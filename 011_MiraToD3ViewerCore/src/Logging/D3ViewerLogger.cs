/*
 * Holds the one process-wide logger that library code reaches through the internal Logger
 * property; it stays null until SetLogger is called, and each call replaces the earlier logger.
 */
namespace MiraTo.D3Viewer.Core.Logging
{
    public class D3ViewerLogger
    {
        private static ID3ViewerLogger m_logger;
        public D3ViewerLogger() { }
        static D3ViewerLogger() { }

        public static void SetLogger(ID3ViewerLogger logger)
        {
            m_logger = logger;
        }

        internal static ID3ViewerLogger Logger
        {
            get => m_logger;
        }
    }
}
