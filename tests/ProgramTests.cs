using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace LeapMotionSpeakerController.Tests
{
    public class ProgramTests
    {
        const string Mary = " 5  4  3  4  5  5  5  4  4  4  5  7  7";
        const string Birthday = " 7  7  1  7  3  2  7  7  1  7  4  3";

        // Runs the built program as its users do, in a new folder with a frames file and, when
        // withPort, socat's COM14 writing each letter it receives to the file "sent". Waits until
        // the program exits or has sent four letters, then ends what it started.
        static (int exitCode, string screen, string sent) Run(string answers, bool withPort = true)
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            string sent = Path.Combine(folder, "sent");
            File.WriteAllText(Path.Combine(folder, "frames"), "11111\n01100 00000\n11111 11111\n\n");
            Process socat = null;
            if (withPort)
            {
                socat = Process.Start(new ProcessStartInfo("socat", "-u pty,raw,echo=0,link=COM14 CREATE:sent") { WorkingDirectory = folder });
                // Polls until socat has created "sent", so socat is running before the program
                // starts.
                while (!File.Exists(sent))
                {
                    Thread.Sleep(50);
                }
            }
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "LeapMotionSpeakerController.dll") + "\"")
            {
                WorkingDirectory = folder,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            // This relative path is resolved against the working folder.
            info.Environment["LEAP_FRAMES"] = "frames";
            Process program = Process.Start(info);
            // Both output streams are drained in the background so a full pipe cannot block the
            // program.
            var screen = program.StandardOutput.ReadToEndAsync();
            program.StandardError.ReadToEndAsync();
            program.StandardInput.Write(answers);
            // Closing input gives the program end of input once the answers are read.
            program.StandardInput.Close();
            DateTime deadline = DateTime.Now.AddSeconds(60);
            // Stops when the program exits, after 60 seconds, or once all four letters have
            // arrived.
            while (!program.HasExited && DateTime.Now < deadline && !(withPort && File.ReadAllText(sent).Length >= 4))
            {
                Thread.Sleep(100);
            }
            program.Kill();
            program.WaitForExit();
            socat?.Kill();
            return (program.ExitCode, screen.Result, withPort ? File.ReadAllText(sent) : "");
        }

        [Theory]
        [InlineData("1\n1\n", Mary)]
        [InlineData("1\n2\n", Birthday)]
        [InlineData("1\n3\n", null)]
        [InlineData("2\n", null)]
        public void PlayingSendsOneLetterPerFrameAndShowsTheChosenNotes(string answers, string notes)
        {
            var (_, screen, sent) = Run(answers);

            Assert.Equal("ebj`", sent.Substring(0, 4));
            Assert.Contains("sending 10", screen);
            // A null notes value means neither tune may appear on screen.
            Assert.Equal(notes == Mary, screen.Contains(Mary));
            Assert.Equal(notes == Birthday, screen.Contains(Birthday));
        }

        [Theory]
        [InlineData("3\n")]
        [InlineData("\n")]
        public void LeavingExitsWithCodeOneClosesThePortAndSendsNothing(string answers)
        {
            var (exitCode, screen, sent) = Run(answers);

            // Choosing 3 and giving an empty answer both leave with code 1 before any frame is
            // sent.
            Assert.Equal(1, exitCode);
            Assert.Contains("Exiting application, good bye!!", screen);
            Assert.Contains("connection closed!", screen);
            Assert.Equal("", sent);
        }

        [Fact]
        public void WithoutComFourteenTheProgramEndsBeforeTheMenu()
        {
            var (exitCode, screen, _) = Run("1\n1\n", withPort: false);

            Assert.NotEqual(0, exitCode);
            Assert.DoesNotContain("Welcome", screen);
        }
    }
}
