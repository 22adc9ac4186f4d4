/*
 * These tests check the shared file writer and the level-filtering logger against real files in
 * the working folder. Each test uses a fresh GUID-named file and deletes it at the end. Writes to
 * one path complete in call order, and the logger test relies on that to know its own lines are on
 * disk.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace SQLCon.Tests
{
    public class LoggingTests
    {
        private static string NewFile() => Guid.NewGuid().ToString("N") + ".log";

        [Fact]
        public async Task WriteTextToFileAsyncCreatesAppendsAndWritesOneAtATime()
        {
            string path = NewFile();
            await IoC.File.WriteTextToFileAsync("old", path);
            await IoC.File.WriteTextToFileAsync("new", path);
            // Without the append flag a write replaces the file, so "old" is gone; with the flag
            // the text is added.
            await IoC.File.WriteTextToFileAsync("+", path, true);
            Assert.Equal("new+", File.ReadAllText(path));
            // Fifty appends started together must all land, in the order they were started, so
            // writes to one path are queued rather than interleaved.
            await Task.WhenAll(Enumerable.Range(0, 50).Select(i => IoC.File.WriteTextToFileAsync(i + ";", path, true)));
            Assert.Equal("new+" + string.Concat(Enumerable.Range(0, 50).Select(i => i + ";")), File.ReadAllText(path));
            File.Delete(path);
        }

        [Theory]
        [InlineData((int)LogOutputLevel.Critical, "[Warning] two|[Error] three|[Success] four")]
        [InlineData((int)LogOutputLevel.Debug, "[Debug] one|[Warning] two|[Error] three|[Success] four")]
        [InlineData((int)LogOutputLevel.Nothing, "")]
        public async Task LoggerWritesTheLevelsFromItsOutputLevelUp(int outputLevel, string expected)
        {
            // A Critical output level drops Debug but keeps Warning, Error and Success, while
            // Nothing writes no line at all.
            var logger = new VBLogger { OutputLevel = (LogOutputLevel)outputLevel, FilePath = NewFile() };
            logger.Log("one", LogLevel.Debug);
            logger.Log("two", LogLevel.Warning);
            logger.Log("three", LogLevel.Error);
            logger.Log("four", LogLevel.Success);
            // This write waits behind the logger's own writes to the same file.
            await IoC.File.WriteTextToFileAsync("", logger.FilePath, true);
            var lines = File.ReadAllLines(logger.FilePath);
            // Each line starts with a 19-character timestamp and a space, so the level tag and the
            // message begin at character 20.
            Assert.Equal(expected, string.Join("|", lines.Select(line => line.Substring(20))));
            Assert.All(lines, line => DateTime.Parse(line.Substring(0, 19)));
            File.Delete(logger.FilePath);
        }
    }
}
