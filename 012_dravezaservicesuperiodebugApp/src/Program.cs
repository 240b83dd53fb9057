using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using CommandLine;
using draveza.service.superio.debugApp.commands;
using draveza.service.superio.debugApp.Commands;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace draveza.service.superio.debugApp
{
    public static class Program
    {

        #region Properties

        public static IServiceProvider Provider { get; private set; }

        public static CancellationTokenSource MainToken { get; private set; } = new CancellationTokenSource();

        public static IConfiguration Configuration { get; private set; }

        private static Type[] Commands { get; set; }

        private static ConsoleColor DefaultForegroundColor { get; set; }
        private static ConsoleColor DefaultBackgroundColor { get; set; }

        private static ConsoleColor UserMsgForegroundColor { get; } = ConsoleColor.Blue;
        private static ConsoleColor UserMsgBackgroundColor { get; } = ConsoleColor.White;

        private static ConsoleColor UserQueryForegroundColor { get; } = ConsoleColor.Blue;
        private static ConsoleColor UserQueryBackgroundColor { get; } = ConsoleColor.Black;

        private static ConsoleColor SeverMsgForegroundColor { get; } = ConsoleColor.Red;
        private static ConsoleColor SeverMsgBackgroundColor => DefaultForegroundColor;

        #endregion

        #region Functions

        #region New Public
        public static void Main(string[] args)
        {
            try
            {
                DefaultForegroundColor = Console.ForegroundColor;
                DefaultBackgroundColor = Console.BackgroundColor;

                WriteMessageToUser($"Running super io debug app");

                //Create Service
                var services = SetupService();
                services.AddLogging(loggingBuilder =>
                {
                    var loggerConfiguration = Program.Configuration.GetValue<LogLevel>("Logging:LogLevel:Default");

                    loggingBuilder.ClearProviders().SetMinimumLevel(loggerConfiguration).AddConsole();
                });

                //Build Service Provider
                Program.Provider = services.BuildServiceProvider();

                //Initialize app
                InitializeAsync(Provider).GetAwaiter().GetResult();

                //Load initial commands
                LoadVerbs(typeof(draveza.service.superio.debugApp.commands.IMainCommand));

                //Add start args
                if (args.Length > 0)
                {
                    WriteMessageToUser($"Running with starting args: {args}");
                    ProcessOnce(args).GetAwaiter().GetResult();
                }
                else
                {
                    ProcessOnce(new string[] { "help" }).GetAwaiter().GetResult();
                }

                //Run main process
                MainProcess(MainToken.Token).GetAwaiter().GetResult();

                WriteMessageToUser($"Exiting...");
            }
            catch (Exception ex)
            {
                WriteSeverToUser($"Error in main : {ex}");
            }
        }

        /// <summary>
        /// Write message to user. No async
        /// </summary>
        /// <param name="msg"></param>
        public static void WriteMessageToUser(string msg)
        {
            WriteToConsole(msg, UserMsgBackgroundColor, UserMsgForegroundColor);
        }

        /// <summary>
        /// Write message to user asking for input. No async
        /// </summary>
        /// <param name="msg"></param>
        public static void WriteInputQueryToUser(string msg)
        {
            WriteToConsole(msg, UserQueryBackgroundColor, UserQueryForegroundColor);

        }


        /// <summary>
        /// Write message to user to inform an error in server
        /// </summary>
        /// <param name="msg"></param>
        public static void WriteSeverToUser(string msg)
        {
            WriteToConsole(msg, SeverMsgBackgroundColor, SeverMsgForegroundColor);
        }

        public static Type[] LoadVerbs(Type commonType)
        {
            return LoadVerbs(new Type[] { commonType });
        }

        public static Type[] LoadVerbs(Type[] commonTypes)
        {
            Commands = Assembly.GetExecutingAssembly().GetTypes()
              .Where(t => t.GetCustomAttribute<VerbAttribute>() != null && commonTypes.Any(c => c.IsAssignableFrom(t)))
              .ToArray();
            return Commands;
        }

        /// <summary>
        /// Run a single process
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public static Task ProcessOnce(string[] args, CancellationToken token = default)
        {
            return Parser.Default.ParseArguments(args, Commands)
              .WithParsedAsync(async obj =>
              {
                  
                       await Run(obj, token);
              });
        }
        #endregion

        #region Private
        private static async Task InitializeAsync(IServiceProvider provider)
        {
            var initiliazer = ActivatorUtilities.CreateInstance<InitializeHostedService>(provider);
            await initiliazer.StartAsync(MainToken.Token);
            //Ensure the initializer object list is terminated
            MainToken.Token.Register(async () =>
            {
                var cts = new CancellationTokenSource(10000);
                await initiliazer.StopAsync(cts.Token);
            });

        }

        /// <summary>
        /// Setup services
        /// </summary>
        /// <returns></returns>
        private static IServiceCollection SetupService()
        {
            var services = new ServiceCollection();

            #region Configuration
            //Build config
            IConfigurationBuilder builder = new ConfigurationBuilder()
                .SetBasePath(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location))
                .AddJsonFile($"debugAppsettings.json");

#if DEBUG
            builder.AddJsonFile("debugAppsettings.Development.json", optional: true);
#endif
            Configuration = builder.Build();

            services.AddScoped((_) => Configuration);
            #endregion

            Startup startup = new Startup(Configuration);
            startup.ConfigureServices(services);

            return services;
        }

        /// <summary>
        /// Main process
        /// </summary>
        /// <returns></returns>
        private static async Task MainProcess(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                WriteInputQueryToUser($"ENTER COMMAND");

                var args = Console.ReadLine().Split();

                try
                {
                    await ProcessOnce(args, token);
                }catch (Exception ex)
                {
                    WriteSeverToUser($"Unhandled exception :");
                    WriteSeverToUser($"{ex}");
                }
            }
        }


        private static async Task Run(object obj, CancellationToken token)
        {
            if(obj is IConsoleCommand command)
            {
                await command.Run(token);
            }
            else
            {
                WriteSeverToUser("Unkown command");
            }
        }

        private static void WriteToConsole(string msg, ConsoleColor background, ConsoleColor foreground)
        {
            Console.BackgroundColor = background;
            Console.ForegroundColor = foreground;

            Console.WriteLine(msg);

            Console.ResetColor();
        }

        #endregion
        #endregion
    }
}
