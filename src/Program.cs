using System;
using log4net;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using log4net.Layout;
using org.ElvoMex.Tools.Internal;
using SolreTec.Common.Device;
using UnityEngine;

namespace SolreTec
{
    /// <summary>
    /// The program's start: logs to the console, builds the scene, reads device commands from the
    /// console and runs the frame loop. Options: --host H and --port P of the game server
    /// (default 127.0.0.1:8400), --data DIR for the saved devices, --debug for debug logs.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var config = new TcpConfig();
            var level = Level.Info;
            for (var i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--host": config.Host = args[++i]; break;
                    case "--port": config.Port = int.Parse(args[++i]); break;
                    case "--data": ADeviceManager.DataFolder = args[++i]; break;
                    case "--debug": level = Level.Debug; break;
                    default: throw new ArgumentException($"unknown option {args[i]}");
                }
            }

            var appender = new ConsoleAppender { Layout = new PatternLayout("%date{HH:mm:ss.fff} %-5level %logger - %message%newline"), Threshold = level };
            appender.ActivateOptions();
            BasicConfigurator.Configure(LogManager.GetRepository(typeof(Program).Assembly), appender);
            Scene.Build(config);
            EngineHost.ReadConsole(Console.In);
            EngineHost.Run(50);
        }
    }
}
