using log4net;
using log4net.Config;

namespace SolreTec
{
    /// <summary>
    /// The program's start: configures log4net to write to the console.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            BasicConfigurator.Configure(LogManager.GetRepository(typeof(Program).Assembly));
        }
    }
}
