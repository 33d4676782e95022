using System;
using AlraTo.UMXClient;

namespace AlraTo.UMXClient.Example
{
    /// <summary>
    /// Connects to the terminal at ADDRESS with serial number SERIAL, prints what it reports and
    /// disconnects: Example.exe ADDRESS SERIAL
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Client client = new Client(args[0], args[1], true);
            if (!client.Connect(false, false))
            {
                Console.WriteLine("The terminal is locked by another session.");
                return 1;
            }
            Console.WriteLine("Version: " + client.GetVersion());
            Console.WriteLine("Mode: " + client.GetMode());
            client.SetConfigString("example.greeting", "Hello from the example");
            Console.WriteLine("example.greeting: " + client.GetConfigString("example.greeting"));
            client.Disconnect();
            return 0;
        }
    }
}
