// Stand-in for Unity's Debug: messages go to standard error (the player's log); nothing is drawn.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static System.IO.TextWriter Output = Console.Error;

        public static void Log(object message) { Output.WriteLine(message); }
        public static void LogException(Exception exception) { Output.WriteLine("Exception: " + exception); }
    }
}
