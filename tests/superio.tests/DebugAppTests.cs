using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace superio.tests
{
    /// <summary>
    /// 012's command loop, typed into line by line as a user would, reading what it prints.
    /// </summary>
    public class DebugAppTests
    {
        /// <summary>
        /// ReadLine blocks until the test types a line, so the app's loop waits for each command.
        /// </summary>
        private sealed class Keyboard : TextReader
        {
            private readonly BlockingCollection<string> _lines = new();

            public void Type(string line) => _lines.Add(line);

            public override string ReadLine() => _lines.Take();
        }

        [Fact]
        public async Task MenusRunTheirVerbsAndThePaymentEventsPrint()
        {
            var keyboard = new Keyboard();
            var written = new StringWriter();
            // The app writes from more than one thread while the test reads. Locking screen takes
            // the same lock as the synchronized writer, so no write lands mid-copy.
            var screen = TextWriter.Synchronized(written);
            var seen = 0;
            // Console redirection is process-wide and must be in place before the app starts.
            Console.SetIn(keyboard);
            Console.SetOut(screen);
            Console.SetError(screen);

            async Task Shows(params string[] expected)
            {
                // 200 tries 50 ms apart, about 10 s, before the test fails.
                for (var i = 0; i < 200; i++)
                {
                    string text;
                    lock (screen)
                    {
                        text = written.ToString().Substring(seen);
                    }
                    if (Array.TrueForAll(expected, text.Contains))
                    {
                        // Moves past the last prompt so later checks see only newer output. The +1
                        // keeps that prompt from matching again. Without a prompt, LastIndexOf
                        // gives -1 and seen does not move.
                        seen += text.LastIndexOf("ENTER COMMAND", StringComparison.Ordinal) + 1;
                        return;
                    }
                    await Task.Delay(50);
                }
                Assert.Fail($"Not shown: {string.Join(" / ", expected)}\n{written}");
            }

            var app = Task.Run(() => draveza.service.superio.debugApp.Program.Main(Array.Empty<string>()));
            await Shows("superIo", "payment", "ENTER COMMAND");

            keyboard.Type("superIo");
            await Shows("Set output relay value", "ENTER COMMAND");
            keyboard.Type("Set -n eCMD_UsePwrPWR1 -v true");
            await Shows("Done", "ENTER COMMAND");
            keyboard.Type("Get -n eCMD_GetPwrPWR1Status");
            await Shows("RelayName = eCMD_GetPwrPWR1Status, NewValue = True, RawValue = 1", "ENTER COMMAND");
            keyboard.Type("Set -n eCMD_UseOutputS1 -v true");
            await Shows("Input relay value changed : SW1 -> True", "ENTER COMMAND");
            keyboard.Type("Set -n eCMD_UsePwrPWR1");
            await Shows("Required option 'v, value' is missing.", "ENTER COMMAND");

            keyboard.Type("menu");
            await Shows("Go to super io payment menu", "ENTER COMMAND");
            keyboard.Type("payment");
            await Shows("Open payment session", "ENTER COMMAND");
            keyboard.Type("open -d MarsCoin -a 2.5");
            await Shows("Result True", "ENTER COMMAND");
            // The inserted event is printed on its own after the prompt, so it is awaited without
            // one.
            await Shows("money inserted : device MarsCoin; amount : 2.5");
            keyboard.Type("status -d MarsCoin");
            await Shows("Status Closed", "ENTER COMMAND");
            keyboard.Type("frob");
            await Shows("Verb 'frob' is not recognized.", "ENTER COMMAND");

            keyboard.Type("exit");
            // The app must end within 10 s of exit, or WaitAsync throws a TimeoutException.
            await app.WaitAsync(TimeSpan.FromSeconds(10));
            await Shows("Exiting...");
        }
    }
}
