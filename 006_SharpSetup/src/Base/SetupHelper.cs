using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;
using System.Diagnostics;
using System.Globalization;
using SharpSetup.Properties;
using System.Runtime.InteropServices;
using System.IO;
using System.Text.RegularExpressions;
using System.Text;
using Microsoft.Win32;
using SharpSetup.Native;
using System.Drawing;
using SharpSetup.NativeWrappers;
namespace SharpSetup.Base
{
	/// <summary>
	/// Provides helper methods for using SharpSetup.
	/// </summary>
	public sealed class SetupHelper
	{
        private SetupHelper()
        { }

		/// <summary>
		/// This event is raised after the command line has been parsed, so that settings can be applied.
		/// </summary>
		public static event EventHandler<EventArgs> ApplySettings;

		/// <summary>
		/// This event is raised by <see cref="StartInstallation"/> when a silent installation is requested
		/// on the command line (sssp.mode=silent).
		/// </summary>
		public static event EventHandler<EventArgs> SilentInstall;

		/// <summary>
		/// This event is raised by <see cref="StartInstallation"/> when an interactive installation is requested.
		/// </summary>
		public static event EventHandler<EventArgs> Install;

		/// <summary>
		/// This event is raised when the application is about to exit. Any cleanup code should be handled here.
		/// </summary>
		public static event EventHandler<CancelEventArgs<EventArgs>> ApplicationExit;

		/// <summary>
		/// This event is raised when an unhandled exception occurs on a UI thread.
		/// Setting Cancel prevents the default error message.
		/// </summary>
		public static event EventHandler<CancelEventArgs<ThreadExceptionEventArgs>> ThreadException;

		private static string[] arguments;
		
		/// <summary>
		/// Copies the setup files to a temporary directory and starts a monitor script which runs the copied setup,
		/// then exits the current process. Does nothing if already running from the temporary location
		/// or if the setup directory is not named after a Guid.
		/// </summary>
		/// <param name="args">The command line arguments given to Main() on startup.</param>
		public static void RunFromTemporaryLocation(string[] args) {
			if(args == null)
				throw new ArgumentNullException("args");
			// The relaunched copy receives SSSP.TEMPDIR=true on its command line, and this check
			// is what stops it from copying itself again in an endless loop.
			if(GetCommandLineOption("SSSP.TEMPDIR", false))
			{
				return;
			}

		    string tempPath = Path.GetFileName(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location));
		    // Strips a ".n" suffix so that a copy placed in an alternative directory such as
		    // "{guid}.3" is still recognised as a Guid directory.
		    tempPath = Regex.Replace(tempPath, "\\.[0-9]*$", "");
		    if (!isGuid(tempPath)) return;

            // Directory of the running setup
			string currentDir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            // Copy destination in the temp directory
			string backupDir = Path.Combine(Path.GetTempPath(), Path.GetFileName(currentDir));

            // Alternative names are always built from the original path. A later failure therefore
            // yields "{guid}.1" and not "{guid}.0.1".
            string backupDirOrig = backupDir;

            // Remove an old copy; if it is in use, try up to 10 alternative directory names
            for (int i = 0; i < 10; i++)
            {
                // A successful delete, or a directory that does not exist, leaves the current name
                // free. If all 10 attempts fail, the last name tried, "{guid}.9", is used as it
                // stands.
                try
                {
                    Directory.Delete(backupDir, true);
                    break;
                }
                catch (DirectoryNotFoundException)
                {
                    break;
                }
                catch (UnauthorizedAccessException)
                {
                    // Other application instance is probably running
                    backupDir = backupDirOrig + "." + i;
                }
                catch (IOException)
                {
                    // Other application instance is probably running
                    backupDir = backupDirOrig + "." + i;
                }
            }

			// The copy must exist before the script is written, because the script points at files
			// inside backupDir.
			CopyDir(currentDir, backupDir);
			string tempFile = Path.GetTempPath();
			string tempFilename = "monitor_";
			Guid tempExtension = Guid.NewGuid();
			tempFile = Path.Combine(tempFile, tempFilename + tempExtension.ToString("B") + ".vbs");
			string script = PrivateResources.monitor_vbs.Replace("%FOLDER%", backupDir);
			script = script.Replace("%EXEFILE%", Path.Combine(backupDir, Path.GetFileName(Assembly.GetEntryAssembly().Location)));
			// Each monitor script gets a new Guid file name, so parallel runs never overwrite each
			// other's script.
			File.WriteAllText(tempFile, script, Encoding.Unicode);

			StringBuilder sb = new StringBuilder();
			foreach(string s in args)
			{
				// Each argument is wrapped in quotes so that values containing spaces reach the
				// copied setup as single arguments.
				sb.Append(" \"" + s + "\"");
			}

			Process monitorProcess = new Process();
			monitorProcess.StartInfo.FileName = "wscript.exe";
			monitorProcess.StartInfo.Arguments = '"' + tempFile + '"' + sb.ToString() + " SSSP.TEMPDIR=true";
			monitorProcess.StartInfo.UseShellExecute = false;
			monitorProcess.Start();
			
			// Exits at once, without returning to Initialize. The event handlers registered there
			// are therefore never attached in the original process.
			Environment.Exit(0);
		}

		/// <summary>
		/// Schedules the deletion of the directory the setup is running from, if that directory is named after a Guid.
		/// </summary>
		[Obsolete("Deleting temporary location is now taken care of by RunFromTemporaryLocation() method")]
		public static void DeleteTemporaryLocation()
		{
			string tempPath = Path.GetFileName(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location));
			tempPath = Regex.Replace(tempPath, "\\.[0-9]*$", "");
			if (!isGuid(tempPath)) return;
			DeleteDirOnReboot(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location));
		}

		/// <summary>
		/// Formats a number of bytes according to the current culture proportional to the magnitude. I.e. instead of 16384 bytes give "16 kB".
		/// The number is shown with at most three significant digits.
		/// The supported magnitudes are B, kB, MB, GB, TB, PB.
		/// 1 kB is 1024 B.
		/// </summary>
		/// <param name="space">The number of bytes.</param>
		/// <returns>The formatted size with its unit.</returns>
		public static string PrettySpace(Int64 space) {
			double spaceCounter = space;
			string[] suffix = { " B", " kB", " MB", " GB", " TB", " PB" };
			int suffixIndex = 0;
			// Values from 1000 upward are divided by 1024, so the shown number stays below 1000
			// and fits three digits. For example, 1000 bytes gives 0.9765625 and is shown as "0.98
			// kB".
			while (Math.Abs(spaceCounter) >= 1000) {
				spaceCounter = spaceCounter / 1024;
				suffixIndex++;
			}
			string res = "";
			int decimalCount = 3;
			string space2 = spaceCounter.ToString("F2", CultureInfo.CurrentCulture);
			// Keeps characters until three digits have been copied, counting the leading zero of
			// values below 1. For example, 16384 gives "16.00", which is cut to "16.0", then
			// trimmed to "16"; 1536 gives "1.50", which becomes "1.5 kB".
			foreach (char c in space2) {
				res += c;
				if ('0' <= c && c <= '9') {
					decimalCount--;
				}
				if (decimalCount <= 0) {
					break;
				}
			}
			// Trailing zeros are stripped only after a separator, so 100 bytes gives "100.00", is
			// cut to "100" and stays "100 B".
			while (res.Contains(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator) && res.EndsWith("0")) {
				res = res.Substring(0, res.Length - 1);
			}
			// Drops a separator left dangling by the zero trimming, using the current culture's
			// separator so this matches the "F2" formatting above.
			if (res.EndsWith(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator)) { res = res.Substring(0, res.Length - 1); }
			return res + suffix[suffixIndex];
		}

		
		/// <summary>
		/// Gets the product Guid from the name of the directory the setup is running from.
		/// A numeric suffix (".n") of the directory name is ignored.
		/// </summary>
		/// <returns>The Guid given by the directory name.</returns>
		public static Guid GetProductGuidFromPath()
		{
			string currentDir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
			string currentProductCode = Path.GetFileName(currentDir);
			currentProductCode = Regex.Replace(currentProductCode, "\\.[0-9]*$", "");
			return new Guid(currentProductCode);
		}

		/// <summary>
		/// This method should be called on startup before the setup application is shown to the user.
		/// It parses the command line, runs the setup from a temporary location if needed
		/// and installs the application exception and exit handlers.
		/// </summary>
		/// <param name="args">The command line arguments given to Main() on startup.</param>
		public static void Initialize(string[] args)
		{
			// Arguments must be parsed before RunFromTemporaryLocation, because that method reads
			// SSSP.TEMPDIR from the parsed options.
			arguments = args;
			ParseArguments(arguments);
			// This call may end the process. Only the copied setup, started with
			// SSSP.TEMPDIR=true, goes on to register the handlers below.
			RunFromTemporaryLocation(args);

			// Add application exception handlers
			Application.ThreadException += Application_ThreadException;
			Application.ApplicationExit += Application_ApplicationExit;
		}

		private static void Application_ApplicationExit(object sender, EventArgs e)
		{
			if (ApplicationExit != null)
			{
				CancelEventArgs<EventArgs> ccea = new CancelEventArgs<EventArgs>(false, e);
				ApplicationExit(sender, ccea);
				// Nothing follows the check, so setting Cancel has no effect beyond what the
				// subscribers did themselves.
				if (ccea.Cancel) return;
			}
		}

		private static void Application_ThreadException(object sender, ThreadExceptionEventArgs teea)
		{
			if (ThreadException != null)
			{
				CancelEventArgs<ThreadExceptionEventArgs> ccea = new CancelEventArgs<ThreadExceptionEventArgs>(false, teea);
				ThreadException(sender, ccea);
				// A subscriber that sets Cancel suppresses the message box completely.
				if (ccea.Cancel) return;
			}
			string errorMessage = teea.Exception.Message;
			bool isDebug=false;
			// Full messages and stack traces for the whole inner-exception chain are shown only
			// when the entry assembly's configuration is "debug", compared case-insensitively.
			foreach (AssemblyConfigurationAttribute a in Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyConfigurationAttribute), true))
			{
				if (a.Configuration.Equals("debug", StringComparison.OrdinalIgnoreCase))
				{
					isDebug = true;
				}
			}
			if(isDebug)
			{
				errorMessage = "";
				for (Exception ex = teea.Exception; ex != null; ex = ex.InnerException)
				{
					errorMessage += ex.Message + Environment.NewLine + ex.StackTrace + Environment.NewLine;
				}
			}
			MessageBoxHelper.Show(null, errorMessage, Resources.ThreadExceptionDialogCaption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
		}

		/// <summary>
		/// Starts the installation: raises <see cref="SilentInstall"/> if sssp.mode=silent was given on the command line,
		/// <see cref="Install"/> otherwise. Exits the application with code 1 on failure.
		/// </summary>
		public static void StartInstallation()
		{
			// A missing sssp.mode option counts as interactive mode, because null is replaced by
			// an empty string.
			if ((GetCommandLineOption("sssp.mode")??"").Equals("silent", StringComparison.OrdinalIgnoreCase))
			{
				if (SilentInstall == null)
				{
					MessageBoxHelper.Show(null, Resources.SilentInstallNotSupportedDialogText, Resources.SilentInstallNotSupportedDialogCaption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					Environment.Exit(1);
				}
				try
				{
					// A handler can throw NotImplementedException to report that silent mode is
					// not supported. Any other exception is logged to sssp.logfile and the process
					// exits with code 1, showing no dialog.
					SilentInstall(null, EventArgs.Empty);
				}
				catch (NotImplementedException)
				{
					MessageBoxHelper.Show(null, Resources.SilentInstallNotSupportedDialogText, Resources.SilentInstallNotSupportedDialogCaption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					Environment.Exit(1);
				} catch (Exception ex) {
                    // The MSI connection is disposed before exiting so that Environment.Exit does
                    // not leave it open.
                    MsiConnection.Instance.Dispose();
					if (CommandLineOptions.ContainsKey("sssp.logfile"))
					{
						File.AppendAllText(CommandLineOptions["sssp.logfile"], ex.GetType().FullName + ": " + ex.Message + Environment.NewLine + ex.StackTrace, Encoding.Unicode);
					}
					Environment.Exit(1);
				}
			}
			else
			{
				if (Install == null) {
					MessageBoxHelper.Show(null, Resources.InstallNotSupportedDialogText, Resources.InstallNotSupportedDialogCaption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					Environment.Exit(1);
				}
				try
				{
					Install(null, EventArgs.Empty);
				}
				catch (NotImplementedException)
				{
					MessageBoxHelper.Show(null, Resources.InstallNotSupportedDialogText, Resources.InstallNotSupportedDialogCaption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					Environment.Exit(1);
				} catch (Exception ex) {
                    MsiConnection.Instance.Dispose();
					if (CommandLineOptions.ContainsKey("sssp.logfile")) {
						File.AppendAllText(CommandLineOptions["sssp.logfile"], ex.GetType().FullName + ": " + ex.Message + Environment.NewLine + ex.StackTrace, Encoding.Unicode);
					}
					// Unlike the silent branch, the interactive branch also shows the
					// not-supported dialog after logging the exception.
					MessageBoxHelper.Show(null, Resources.InstallNotSupportedDialogText, Resources.InstallNotSupportedDialogCaption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
					Environment.Exit(1);
				}
			}
		}

		/// <summary>
		/// This parses the command line and initalizes the command line options with the arguments specified. This method should be called on startup.
		/// </summary>
		/// <param name="args">The command line arguments given to Main() on startup.</param>
		private static void ParseArguments(string[] args)
		{
			int i = 0;
			// The first argument is treated as a culture only when CultureInfo accepts it. A later
			// argument without '=' or ':' is skipped.
			if (args.Length >= 1 && isCultureCode(args[0]))
			{
				commandLineOptions.Add("sssp.culture", args[0]);
				i++;
			}
			for (; i < args.Length; i++)
			{
				// Only the first '=' or ':' splits the argument. For example, "a=b:c" gives the
				// key "a" and the value "b:c".
				int index = args[i].IndexOfAny("=:".ToCharArray());
				if (index < 0) continue;
				string key = args[i].Substring(0, index);
				string value = args[i].Substring(index + 1);
				if (!commandLineOptions.ContainsKey(key))
				{
					commandLineOptions.Add(key, value);
				}
				else
				{
					// A repeated key accumulates its values. For example, "x=1 x=2" gives "1;2".
					commandLineOptions[key] += ";" + value;
				}
			}
			if (CommandLineOptions.ContainsKey("sssp.culture"))
			{
				CultureInfo ci = new CultureInfo(CommandLineOptions["sssp.culture"]);
				System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
				// A neutral culture such as "de" can serve as the UI culture, but it cannot be
				// used for CurrentCulture formatting, so only the UI language changes in that
				// case.
				if (!ci.IsNeutralCulture)
				{
					System.Threading.Thread.CurrentThread.CurrentCulture = ci;
				}
			}
			if (CommandLineOptions.ContainsKey("sssp.logfile")) {
				MsiConnection.Instance.LogFile = CommandLineOptions["sssp.logfile"];
			}
			// Raised last, so subscribers see the final options, the culture, and the log file
			// already in effect.
			if (ApplySettings != null) ApplySettings(null, EventArgs.Empty);
			
		}

		private static void DeleteDirOnReboot(string src)
		{
		    string tempFile = Path.GetTempPath();
		    string tempFilename = "delete_";
		    Guid tempExtension = Guid.NewGuid();
		    tempFile = Path.Combine(tempFile, tempFilename + tempExtension.ToString("B") + ".vbs");

		    // Script to run after reboot
		    StringBuilder sb = new StringBuilder();
		    sb.AppendLine();
		    sb.AppendLine("On Error Resume Next");
		    sb.AppendLine("Set shell = CreateObject(\"WScript.Shell\")");
		    // This Guid names the RunOnce value, so the script can remove exactly its own entry.
		    sb.AppendLine("randomguid=\"" + Guid.NewGuid().ToString("B") + "\"");
		    // Writes the RunOnce key's default value, which ensures the key exists.
		    sb.AppendLine("shell.RegWrite \"HKCU\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\RunOnce\\\", \"\"");
		    sb.AppendLine("set svc=getobject(\"winmgmts:root\\cimv2\")");
		    // The process is matched by both its ID and its name, so a reused ID belonging to
		    // another program does not keep the loop waiting.
		    sb.AppendLine("sQuery=\"select * from win32_process where ProcessId=" + Process.GetCurrentProcess().Id + " and Name='" + Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName) + "'\"");
		    sb.AppendLine("set cproc=svc.execquery(sQuery)");
		    sb.AppendLine("Do While cproc.count > 0");
		    // The RunOnce entry is rewritten every second while the process lives. If the machine
		    // reboots first, the script runs again at the next logon and finishes the deletion.
		    sb.AppendLine("    shell.RegWrite \"HKCU\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\RunOnce\\\" & randomguid, \"wscript.exe \"\"\" & Wscript.ScriptFullName & \"\"\"\", \"REG_SZ\"");
		    sb.AppendLine("    wscript.sleep 1000");
		    sb.AppendLine("    set cproc=svc.execquery(sQuery)");
		    sb.AppendLine("Loop");
		    sb.AppendLine("Set fso = CreateObject(\"Scripting.FileSystemObject\")");
		    sb.AppendLine("Set folder = fso.GetFolder(\"" + src + "\")");
		    sb.AppendLine("folder.Delete True");
		    sb.AppendLine("Set script = fso.GetFile(Wscript.ScriptFullName)");
		    sb.AppendLine("script.Delete True");
		    sb.AppendLine("shell.RegDelete(\"HKCU\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\RunOnce\\\" & randomguid)");
		    File.WriteAllText(tempFile, sb.ToString(), Encoding.Unicode);
		    Process.Start("wscript.exe", '"' + tempFile + '"');
        }
		internal static void DeleteFileInUse(string fileToDelete)
		{
			// Try to delete the file
			for (int i = 0; i < 15; i++)
			{
				try
				{
					File.Delete(fileToDelete);
				}
				catch(Exception)
				{
				}
				if (!File.Exists(fileToDelete)) break;
				System.Threading.Thread.Sleep(10 * i);
			}

			// If the file still exists, ask Windows to delete it on reboot
			if (File.Exists(fileToDelete)) NativeMethods.MoveFileEx(fileToDelete, null, (uint)MoveFileFlags.MOVEFILE_DELAY_UNTIL_REBOOT);
		}
		private static void CopyDir(string src, string dst) {
			Directory.CreateDirectory(dst);
			string[] files = Directory.GetFiles(src);
			foreach (string file in files) {
				// File.Copy does not overwrite, so the destination is expected to be fresh.
				// RunFromTemporaryLocation deletes or avoids older copies first.
				File.Copy(file, Path.Combine(dst, Path.GetFileName(file)));
			}
			string[] directories = Directory.GetDirectories(src);
			foreach (string directory in directories) {
				CopyDir(directory, Path.Combine(dst, Path.GetFileName(directory)));
			}
		}

		private static bool isCultureCode(string cc) {
			try {
				new CultureInfo(cc);
				return true;
			}
			catch (ArgumentException) {
				return false;
			}
		}
		private static bool isGuid(string guid) {
			try {
				new Guid(guid);
				return true;
			}
			catch (FormatException) {
				return false;
			}
		}

		/// <summary>
		/// Get the command line options available to the setup.
		/// </summary>
		/// <remarks><para>Each argument is split at its first equal sign (=) or colon (:) into key and value, so that <c>key1=value1</c> gives the key "key1" with the value "value1".
		/// Keys are compared case-insensitively; values of a repeated key are joined with a semicolon.</para>
		/// <para>A culture code given as the first argument is stored under the key "sssp.culture".</para></remarks>
		public static Dictionary<string, string> CommandLineOptions {
			get {
				return commandLineOptions;
			}
		}

		/// <summary>
		/// Gets the value of a command line option.
		/// </summary>
		/// <param name="name">The name of the option.</param>
		/// <returns>The value of the option, or null if it was not given.</returns>
		public static string GetCommandLineOption(string name) {
			if (commandLineOptions.ContainsKey(name)) {
				return commandLineOptions[name];
			} else {
				return null;
			}
		}

		/// <summary>
		/// Gets the value of a command line option, or a default value if it was not given.
		/// </summary>
		/// <param name="name">The name of the option.</param>
		/// <param name="defaultValue">The value returned if the option was not given.</param>
		public static string GetCommandLineOption(string name, string defaultValue) {
			string res = GetCommandLineOption(name);
			return res != null ? res : defaultValue;
		}

		/// <summary>
		/// Gets the boolean value of a command line option, or a default value if it was not given.
		/// </summary>
		/// <param name="name">The name of the option.</param>
		/// <param name="defaultValue">The value returned if the option was not given.</param>
		public static bool GetCommandLineOption(string name, bool defaultValue) {
			string res = GetCommandLineOption(name);
			res = res != null ? res : defaultValue.ToString();
			// Only "true" or "false" are accepted, in any case. Anything else throws
			// FormatException.
			return bool.Parse(res.ToLower(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Gets the integer value of a command line option, or a default value if it was not given.
		/// </summary>
		/// <param name="name">The name of the option.</param>
		/// <param name="defaultValue">The value returned if the option was not given.</param>
		public static int GetCommandLineOption(string name, int defaultValue) {
			string res = GetCommandLineOption(name);
			res = res != null ? res : defaultValue.ToString(CultureInfo.InvariantCulture);
			// The value is parsed with the invariant culture, so it is independent of the
			// sssp.culture setting.
			return int.Parse(res.ToLower(CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Sets the MSI properties given on the command line with the prefix "MSI.".
		/// </summary>
		/// <seealso cref="ApplyMsiProperties(string)"/>
		public static void ApplyMsiProperties() {
			ApplyMsiProperties("MSI.");
		}

		/// <summary>
		/// Sets the MSI properties given on the command line with the supplied prefix. The prefix is removed from the key
		/// and the rest, in upper case, is used as the property name.
		/// </summary>
		/// <param name="prefix">The prefix that marks the options to use.</param>
		/// <seealso cref="ApplyMsiProperties()"/>
		public static void ApplyMsiProperties(string prefix) {
			foreach (KeyValuePair<string, string> kvp in CommandLineOptions) {
				// StartsWith here uses the current culture and is case-sensitive, even though
				// dictionary keys compare case-insensitively. "msi.x" therefore does not match the
				// prefix "MSI.".
				if (kvp.Key.StartsWith(prefix)) {
					// The key is upper-cased before the prefix is cut off. This assumes that
					// upper-casing does not change the prefix length.
					MsiConnection.Instance.SetProperty(kvp.Key.ToUpper(CultureInfo.InvariantCulture).Substring(prefix.Length), kvp.Value);
				}
			}
		}

	    /// <summary>
	    /// Gets the installation mode given on the command line (sssp.installationmode), or <see cref="InstallationMode.None"/>.
	    /// </summary>
        public static InstallationMode InstallationModeFromCommandLine
	    {
            get
            {
                try
                {
                    // A missing option passes null, which throws ArgumentNullException. That is a
                    // subclass of ArgumentException, so it also yields None.
                    return (InstallationMode) Enum.Parse(typeof (InstallationMode), GetCommandLineOption("sssp.installationmode"), true);
                }
                catch (ArgumentException)
                {
                    return InstallationMode.None;
                }
            }
	    }

	    /// <summary>
	    /// Gets a list of standard installation modes (install, upgrade, downgrade, reinstall, uninstall) whose flags are set in the given MSI installation modes.
	    /// </summary>
	    /// <param name="mode">The MSI installation modes.</param>
        public static InstallationModeCollection GetStandardInstallationModes(MsiInstallationModes mode)
        {
            InstallationModeCollection imc = new InstallationModeCollection();
            if (MsiHelper.IsFlagSet(mode, MsiInstallationModes.Install)) imc.Add(InstallationMode.Install);
            if (MsiHelper.IsFlagSet(mode, MsiInstallationModes.Upgrade)) imc.Add(InstallationMode.Upgrade);
            if (MsiHelper.IsFlagSet(mode, MsiInstallationModes.Downgrade)) imc.Add(InstallationMode.Downgrade);
            if (MsiHelper.IsFlagSet(mode, MsiInstallationModes.Reinstall)) imc.Add(InstallationMode.Reinstall);
            if (MsiHelper.IsFlagSet(mode, MsiInstallationModes.Uninstall)) imc.Add(InstallationMode.Uninstall);
            return imc;
	    }

        /// <summary>
        /// Determines whether the operating system is 64-bit. True if so, false otherwise.
        /// </summary>
        /// <returns>True if so, false otherwise.</returns>
        public static bool Is64BitOperatingSystem()
        {
            // Detect by IntPtr.Size
            if (IntPtr.Size == 8)
            // 64-bit programs run only on Win64
            {
                return true;
            }
            // 32-bit programs run on both 32-bit and 64-bit Windows so detect WoW64.             
               
            bool flag;  // Detect by WoW64 (Windows (32-bit) on Windows (64-bit) x64/IA64/??)
            // IsWow64Process is looked up first because it may not be exported on older kernel32
            // versions. Calling it directly there would fail.
            return DoesWin32MethodExist("kernel32.dll", "IsWow64Process") && NativeMethods.IsWow64Process(NativeMethods.GetCurrentProcess(), out flag) && flag;
        }

        public static int RebootCount
        {
            get
            {
                if (!CommandLineOptions.ContainsKey("sssp.afterreboot"))
                {
                    return 0;
                }
                // Throws FormatException if sssp.afterreboot is present but not an
                // invariant-culture integer.
                return int.Parse(CommandLineOptions["sssp.afterreboot"],
                                 CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// This native method tests if a method exists in a given library.
        /// </summary>
        private static bool DoesWin32MethodExist(string moduleName, string methodName)
        {
            IntPtr moduleHandle = NativeMethods.GetModuleHandle(moduleName);
            return (moduleHandle != IntPtr.Zero) && (NativeMethods.GetProcAddress(moduleHandle, methodName) != IntPtr.Zero);
        }

        /// <summary>
        /// This method appends an option to the options file next to the setup, meant to be read in any subsequent restarts.
        /// </summary>
        public static void SetOption(string name, string value)
        {
            // Only letters and digits are allowed, so a name cannot contain '=' or a line break
            // that would corrupt the name=value lines.
            if (!Regex.IsMatch(name, "^[a-zA-Z0-9]*$"))
            {
                throw new ArgumentException(String.Format(CultureInfo.CurrentCulture,
                                                                 PrivateResources.InvalidOptionName, name));
            }
            // The file is appended to, not rewritten. A repeated name adds another line, and which
            // one applies is decided by the reader.
            File.AppendAllText(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "optionsFile"),
                               name + "=" + value + Environment.NewLine);
        }

        /// <summary>
        /// This method restarts the machine according to the options passed to it.
        /// Exactly one of <see cref="RestartOptions.Ask"/> and <see cref="RestartOptions.NoAsk"/>
        /// and exactly one of <see cref="RestartOptions.Immediate"/> and <see cref="RestartOptions.Schedule"/> must be passed.
        /// </summary>
        /// <param name="sender">The Setup instance object.</param>
        /// <param name="options">Any restart options.</param>
        /// <exception cref="ArithmeticException">You specified both of the exclusive flags <see cref="RestartOptions.Ask"/> and <see cref="RestartOptions.NoAsk"/>
        /// or <see cref="RestartOptions.Immediate"/> and <see cref="RestartOptions.Schedule"/>, 
        /// or you specified neither of them.</exception>
        public static void Restart(object sender, RestartOptions options)
        {
            // The four checks require exactly one flag of each pair before anything visible
            // happens.
            if ((options & RestartOptions.Ask) == RestartOptions.Ask && (options & RestartOptions.NoAsk) == RestartOptions.NoAsk)
            {
                throw new ArithmeticException(String.Format(CultureInfo.CurrentCulture,
                                                                 PrivateResources.ExclusiveFlags,
                                                                 RestartOptions.Ask, RestartOptions.NoAsk));
            }
            if ((options & RestartOptions.Ask) != RestartOptions.Ask && (options & RestartOptions.NoAsk) != RestartOptions.NoAsk)
            {
                throw new ArithmeticException(String.Format(CultureInfo.CurrentCulture,
                                                                 PrivateResources.EmptyFlags,
                                                                 RestartOptions.Ask, RestartOptions.NoAsk));
            }
            if ((options & RestartOptions.Immediate) == RestartOptions.Immediate && (options & RestartOptions.Schedule) == RestartOptions.Schedule)
            {
                throw new ArithmeticException(String.Format(CultureInfo.CurrentCulture,
                                                                 PrivateResources.ExclusiveFlags,
                                                                 RestartOptions.Immediate, RestartOptions.Schedule));
            }
            if ((options & RestartOptions.Immediate) != RestartOptions.Immediate && (options & RestartOptions.Schedule) != RestartOptions.Schedule)
            {
                throw new ArithmeticException(String.Format(CultureInfo.CurrentCulture,
                                                                 PrivateResources.EmptyFlags,
                                                                 RestartOptions.Immediate, RestartOptions.Schedule));
            }
            if ((options & RestartOptions.Ask) == RestartOptions.Ask)
            {
                if (MessageHelper.ShowMessage(sender, Resources.RebootRequiredText, Resources.RebootRequiredCaption, MessageType.OkCancel, MessageIcon.Question, MessageResult.Ok) == MessageResult.Cancel)
                {
                    DoCancelInstallation(sender);
                    return;
                }
            }
            if ((options & RestartOptions.Schedule) == RestartOptions.Schedule)
            {
                SetOption("restartTime","afterCleanup");
                // 3010 is the Windows code for "success, restart required". With Schedule, the
                // process keeps running and exits with this code later.
                Environment.ExitCode = 3010;
                return;
            }
            if ((options & RestartOptions.Immediate) == RestartOptions.Immediate)
            {
                SetOption("restartTime", "now");
                // The MSI state is saved before exiting so that a restarted setup can pick it up.
                MsiConnection.Instance.SaveToFile(PublicResources.SerializedStateFile);
                Environment.Exit(3010);
                return;
            }

            // Reached only if the checks above were passed without Schedule or Immediate being
            // set.
            throw new InternalException(1012);
        }
        private static EventHandler<EventArgs> CancelInstallationEvent;

        /// <summary>
        /// This event is raised when the installation is cancelled,
        /// i.e. when the user declines the restart.
        /// </summary>
        public static event EventHandler<EventArgs> CancelInstallation
        {
            // Synchronized accessors lock subscription changes on the type, as field-like events
            // do.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { CancelInstallationEvent += value; }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { CancelInstallationEvent -= value; }
        }

        /// <summary>
        /// Cancels the installation by raising the <see cref="CancelInstallation"/> event.
        /// </summary>
        /// <param name="sender">The Setup instance object.</param>
        public static void DoCancelInstallation(object sender)
        {
            if (CancelInstallationEvent != null)
                CancelInstallationEvent(sender, EventArgs.Empty);
        }

	    /// <summary>
	    /// Keys are compared case-insensitively, so "SSSP.TEMPDIR" and "sssp.tempdir" are the same
	    /// option.
	    /// </summary>
	    private static Dictionary<string, string> commandLineOptions = new Dictionary<string, string>(System.StringComparer.OrdinalIgnoreCase);
    }
}
