// Replacement for the SmartFoxServer 2X client's Sfs2X.Logging.Logger: SmartFox writes its connection steps to the console.
using System;

namespace Sfs2X.Logging
{
    public static class Logger
    {
        public static void Info(string message)
        {
            Console.WriteLine("[Sfs2X] " + message);
        }
    }
}
