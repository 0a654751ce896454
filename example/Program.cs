using System;

namespace Example
{
    /// <summary>
    /// The host: `dotnet run --project example` runs the game scene, `-- demo` the demo scene.
    /// Commands come one a line on standard input; the screen is printed after each.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            bool demo = Array.IndexOf(args, "demo") >= 0;
            new Host(demo).Run(Console.In, Console.Out);
            return 0;
        }
    }
}
