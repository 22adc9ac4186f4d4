using System;
using System.IO;
using System.Threading.Tasks;

namespace SQLCon
{
	interface IFileManager
	{
		Task WriteTextToFileAsync(string text, string path, bool append = false);
		string NormalizePath(string path);
		string ResolvePath(string path);
	}

	class FileManager : IFileManager
	{
		public async Task WriteTextToFileAsync(string text, string path, bool append = false)
		{
			// normalize path (slash and spaces)
			path = NormalizePath(path);
			// convert relative path to full path
			path = ResolvePath(path);

			// try to perform exclusive task
			await AsyncAwaiter.AwaitAsync(nameof(FileManager) + path,
				() => IoC.Task.Run(() =>
				{
					// Create truncates an existing file. Append creates the file if it is missing.
					var fileMode = append ? FileMode.Append : FileMode.Create;
					using (var writer = new StreamWriter(File.Open(path, fileMode)))
					{
						writer.Write(text);
					}
				}));
		}

		// replace '/' to '\' and remove spaces
		public string NormalizePath(string path)
		{
			// Null stays null. Only leading and trailing spaces go; inner ones stay.
			return path?.Replace('/', '\\').Trim();
		}

		// resolve a relative path against the current directory
		public string ResolvePath(string path)
		{
			return Path.GetFullPath(path);
		}
	}
}
