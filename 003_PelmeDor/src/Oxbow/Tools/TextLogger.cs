using System;
using System.Collections;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using PelmeDor.Mobile.Common.Database;

namespace Oxbow.Tools
{
	/// <summary>
	/// This class is used to log entries to a text file. Usage:
	/// Every day a new file is used, each logged line is added to the end of the current
	/// file and is prefixed with the date and time of the entry.
	/// Use TextLogger.Enabled=true to enable / disable logging to a text file. Default is enabled.
	/// Use TextLogger.FlushType to decide how
	/// to write to disk. Default (AutoClose) opens and closes the file after every
	/// log-entry. This wil remove the chance of the file being left open when
	/// TextLogger is left unclosed. However disk activities are much busier then.
	/// Use TextLogger.Prefix to add a prefix to the log file name within a library.
	/// (to define your own application-section in the log file for example)
	/// Call TextLogger.Reset() if you want to give the file a fresh start, all contents
	/// of the current file will be deleted.
	/// Call TextLogger.Close() to close the log file. A new file will be opened
	/// on the next log-entry.
	/// Call TextLogger.Flush() if you use TextLogger.LogFlushType.Manual to write
	/// the current buffer to disk.
	/// Call TextLogger.Log(string) to add a line in the log file.
	/// </summary>
	public class TextLogger
	{
		/// <summary>
		/// A Maximum of 40K is chosen since that is the current maximum size of an object that can be sent down from the backoffice to the handheld
		/// </summary>
		public const int MAX_LOG_UPLOAD_SIZE = 40960; // = 40kb
		const string DefaultPrefix = "FleetEye";
		const int RetentionCount = 7;
		static DateTime? StartTime = null;
		static DateTime? DateTimeLastLogTime = null; 
	
		static bool enabled = true;
		static string prefix;
		static string logDir;
		static string logfile_re_pattern;
		static Regex logfile_re;
 
		static DateTime nextHousekeeping = DateTime.MinValue;
		static StreamWriter writer = null;
		static LogFlushType flushType = LogFlushType.AutoClose;
 
		/// <summary>
		/// False, do not write into the log file.
		/// </summary>
		public static bool Enabled
		{
			get { return enabled; }
			set { enabled = value;  }
		}
 
		/// <summary>
		/// Prefix in the log file name.
		/// The format of the log file is: "[Prefix]-[yyMMdd].txt" 
		/// For example "FleetEye-050403.txt"
		/// </summary>
		public static string Prefix
		{
			get	{ return prefix; }
			set 
			{ 
				prefix = value;
				// The dot before "txt" is unescaped, so it matches any character; the prefix is
				// inserted unescaped, so regex metacharacters in it change the pattern.
				logfile_re_pattern = string.Format(@".*{0}-\d{{6}}.txt$", prefix);
				logfile_re = new Regex(logfile_re_pattern, RegexOptions.IgnoreCase);
			}
		}

 
		static TextLogger()
		{
			try
			{
				Prefix = DefaultPrefix;
				// The logs folder sits beside the executing assembly.
				string dirAssemblyIsRunningFrom = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
				logDir = dirAssemblyIsRunningFrom + "\\logs";
				if (!Directory.Exists(logDir))
				{
					Directory.CreateDirectory(logDir);
				}
			}
			catch (Exception)
			{
				// the tools assembly has probably been loaded into another process, just get out of here without the useless exception
				logDir = "\\Temp\\";
				if (!Directory.Exists(logDir))
				{
					logDir = "";
				}
			}
		}



 
		/// <summary>
		/// Path to the current log file.
		/// </summary>
		public static string LogPath
		{
			get	
			{
				// The file name is recomputed on each call, so the first write after midnight goes
				// to a new day's file once the writer has been reopened.
				return String.Format("{0}\\{1}-{2:yyMMdd}.txt", logDir, Prefix, DateTime.Now);
			}
		}
 
		private TextLogger()
		{
	
		}
 
		/// <summary>
		/// Method of flushing the log file buffer to disk.
		/// </summary>
		public static LogFlushType FlushType
		{
			get { return flushType; }
			set { flushType = value; }
		}
 
		public static LogFlushType[] FlushTypes
		{
			get	
			{
				// Sized for three entries but only AutoFlush and Manual are filled; the AutoClose
				// slot keeps the default value, which is AutoClose itself (0).
				LogFlushType[] types = new LogFlushType[3];
				types[(int)LogFlushType.AutoFlush] = LogFlushType.AutoFlush;
				types[(int)LogFlushType.Manual] = LogFlushType.Manual;
				return types;
			}
		}
 
		/// <summary>
		/// Flush the buffer to disk.
		/// </summary>
		public static void Flush()
		{
			if (!Enabled) return;
			if (writer!=null) writer.Flush();
		}
	
		/// <summary>
		/// Close (and Flush) the log file.
		/// </summary>
		public static void Close()
		{
			if (!Enabled) return;
 
			if (writer!=null)
			{
				writer.Close();
				writer = null;
			}
		}
 
		/// <summary>
		/// Log file is closed and reopened in write mode.
		/// </summary>
		public static void Reset()
		{
			if (!Enabled) return;
 
			Delete();
			Log("Log file reset under program control");
		}
 
		/// <summary>
		/// Log file is closed and deleted.
		/// </summary>
		public static void Delete()
		{
			if (!Enabled) return;
 
			// The path is captured before Close so the file being deleted is today's, matching
			// what the writer had open.
			string logPath = LogPath;
			Close();
			File.Delete(logPath);
		}

		/// <summary>
		/// Log file is closed and deleted.
		/// </summary>
		public static void Delete(string LogFileNameToDelete)
		{
			if (File.Exists(LogFileNameToDelete))
			{
				// Close returns early when disabled, so the state is remembered and restored
				// around the delete.
				bool originalEnableState = Enabled;
				Flush();
				Close();
				Enabled = false;
				File.Delete(LogFileNameToDelete);
				Enabled = originalEnableState;
			}
		}
 
		/// <summary>
		/// Handy method to log an entire exception.
		/// </summary>
		public static void Log(Exception ex)
		{
			Log("Exception - {0}{1}{2}", ex.Message, Environment.NewLine, ex.StackTrace);
			if (ex.InnerException != null)
			{
				Log("Inner Exception - {0}{1}{2}", ex.InnerException.Message, Environment.NewLine, ex.InnerException.StackTrace);
			}
		}

		/// <summary>
		/// Handy method to log an entire exception.
		/// </summary>
		public static void Log(Exception ex, string Comment)
		{
			Log("{3} Exception - {0}{1}{2}", ex.Message, Environment.NewLine, ex.StackTrace, Comment);
			if (ex.InnerException != null)
			{
				Log("Inner Exception - {0}{1}{2}", ex.InnerException.Message, Environment.NewLine, ex.InnerException.StackTrace);
			}
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		public static void Log_ForPerformanceTiming(string format, params object[] arg)
		{
			if (Debugger.IsAttached)
			{			
				if (!Enabled) return;
 
				string logPath = LogPath;
 
				try
				{
					// Do house keeping once per day: delete excess logfiles.
					if (DateTime.Now>nextHousekeeping)
					{
						Housekeeping();
						nextHousekeeping = DateTime.Now.AddDays(1);
					}
 
					Open();
                    // Timings are in milliseconds: "~" is time since the first timed entry, "@" is
                    // time since the previous one; e.g. ~1500 @200.
                    DateTime dtNowAsHighResolutionDateTime = HiResDateTime.Now;
					if (StartTime == null)
					{
                        StartTime = dtNowAsHighResolutionDateTime;
						DateTimeLastLogTime = StartTime.Value;
					}

					string sNowAsHighResolutionDateTime = string.Format("{0:HH:mm:ss.fff} ", dtNowAsHighResolutionDateTime);
					double dTotalMilleSecondsFromStart = dtNowAsHighResolutionDateTime.Subtract(StartTime.Value).TotalMilliseconds;
					double dTotalMilleSecondsFromLastLog = dtNowAsHighResolutionDateTime.Subtract(DateTimeLastLogTime.Value).TotalMilliseconds;
					DateTimeLastLogTime = dtNowAsHighResolutionDateTime;

					string sTotalMilleSecondsFromStart = string.Format("~{0} @{1} ", dTotalMilleSecondsFromStart, dTotalMilleSecondsFromLastLog);
					writer.Write(sTotalMilleSecondsFromStart);

					writer.Write(sNowAsHighResolutionDateTime);
					writer.WriteLine(format, arg);
 
					if (FlushType == LogFlushType.AutoFlush)
						Flush();
					else if (FlushType == LogFlushType.AutoClose)
						Close();
				}
				catch (Exception)
				{
					if (writer!=null)
					{
						writer.Close();
						writer = null;
					}
				}
			}
		}

		/// <summary>
		/// Log entries to the log file only when a debugger is attached.
		/// </summary>
		public static void LogIfDebugging(string format, params object[] arg)
		{
			if (Debugger.IsAttached)
			{
				Log(format, arg);
			}
		}
		
		/// <summary>
		/// Log method prefixes any message with the current date/time from the handheld. One
		/// thread writes at a time, as the writer is shared.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public static void Log(string format, params object[] arg)
		{			
			if (!Enabled) return;
 
			string logPath = LogPath;
 
			try
			{
				// Do house keeping once per day: delete excess logfiles.
				if (DateTime.Now > nextHousekeeping)
				{
					Housekeeping();
					nextHousekeeping = DateTime.Now.AddDays(1);
				}
 
				Open();
                DateTime dtNow = HiResDateTime.Now;
				string sNow = string.Format("{0} ", dtNow.ToString("dd/MM/yyyy HH:mm:ss.fff"));
				writer.Write(sNow);
				writer.WriteLine(format, arg);
 
				if (FlushType == LogFlushType.AutoFlush)
					Flush();
				else if (FlushType == LogFlushType.AutoClose)
					Close();
			}
			catch (Exception)
			{
				if (writer!=null)
				{
					writer.Close();
					writer = null;
				}
			}
		}
 
		/// <summary>
		/// Open the log file.
		/// </summary>
		static void Open()
		{
			if (!Enabled) return;
 
			// open the log file if it's not open.
			if (writer==null)
			{
				// Opens in append mode, so an existing file for the day keeps its earlier entries.
				writer = new StreamWriter(LogPath, true);
			}
		}
 
		/// <summary>
		/// Every day a new log file is created, old log files must be deleted.
		/// </summary>
		static void Housekeeping()
		{
			if (!Enabled) return;
 
			// Every file in the folder is listed, but only names matching the prefix pattern count
			// toward retention.
			string[] files = Directory.GetFiles(logDir);
 
			ArrayList logfiles = new ArrayList();
			foreach (string file in files)
			{
				if (logfile_re.IsMatch(file))
				{
					logfiles.Add(new Logfile(file));
				}
			}
			// Logfile sorts by name in descending order, so the newest yyMMdd names come first and
			// indexes from RetentionCount onward are the oldest.
			logfiles.Sort();
 
			// delete oldest log files, only keep the latest 7 files.
			try
			{
				// With 9 matching files, indexes 7 and 8 (the two oldest) are deleted; with 7 or
				// fewer nothing is deleted.
				for (int i = RetentionCount ; i < logfiles.Count; i++)
				{
					((Logfile)logfiles[i]).Delete();
				}
			}
			catch
			{
				// because of multi-threading ArgumentOutOfBounds sometimes occurs,ignore that.
			}
		}

		/// <summary>
		/// Picks the ordinally greatest path of any file in the log folder, not only prefixed logs;
		/// returns an empty string when the folder is empty.
		/// </summary>
		private static String GetLastUsedLogFilePath()
		{
			string LastLogFilePathName = "";
			string[] aLogFiles = Directory.GetFiles(logDir);
			if (aLogFiles != null)
			{
				foreach (string sLogFilePathName in aLogFiles)
				{
					if (LastLogFilePathName.CompareTo(sLogFilePathName) < 0)
					{
						LastLogFilePathName = sLogFilePathName;
					}
				}
			}
			return LastLogFilePathName;
		}

		public static string ReadLastNonEmptyLogFileAsAnHtmlPage(out string LastLogFilePathName, out bool WarnOfExcessiveLogSize)
		{
			string sLogFileAsAHtmlPage = "<html><head></head><body>{0}</body></html>";
			string strLastLog = ReadLastNonEmptyLogFile(out LastLogFilePathName, out WarnOfExcessiveLogSize);
			// Only CRLF and LFCR pairs become <br>; the log text itself is not HTML-encoded.
			string sFormattedLog = strLastLog.Replace("\r\n", "<br>").Replace("\n\r", "<br>");

			return string.Format(sLogFileAsAHtmlPage, sFormattedLog);
		}

		public static string ReadLastNonEmptyLogFile(out string LastLogFilePathName, out bool WarnOfExcessiveLogSize)
		{
			StringBuilder sEmailBody = new StringBuilder();
			WarnOfExcessiveLogSize = false;
			try
			{
				LastLogFilePathName = GetLastUsedLogFilePath();
				// Loops until some content has been gathered or no candidate file remains.
				while (!string.IsNullOrEmpty(LastLogFilePathName) && string.IsNullOrEmpty(sEmailBody.ToString())) //If the file is empty its not any good to us at all worth deleting and carrying on
				{
					FileInfo oFileInfo = new FileInfo(LastLogFilePathName);
					using (StreamReader streamReader = new StreamReader(LastLogFilePathName))
					{
						string strLogContent;
						//Read the file from the bottom up to as much as the 'Max Upload Size' will allow.
						char[] cbBufferToReadInto = new char[MAX_LOG_UPLOAD_SIZE];
						// Negative when the file is shorter than MAX_LOG_UPLOAD_SIZE; it is only
						// used when at least one full block exists.
						int cbStartPoint = (int)oFileInfo.Length - MAX_LOG_UPLOAD_SIZE;
						// Integer division floors, e.g. 100000 / 40960 = 2 blocks.
						int blocksRequired = (int)(oFileInfo.Length / MAX_LOG_UPLOAD_SIZE);
						int tailStartIndex;

						if (blocksRequired >= 1)
						{
							//Read to the last block boundrary
							int firstBlockLength = (int)oFileInfo.Length - (blocksRequired * MAX_LOG_UPLOAD_SIZE);
							streamReader.ReadBlock(cbBufferToReadInto, 0, firstBlockLength);
							
							//Read to the end of the file...
							while (blocksRequired > 0)
							{
								// Each block overwrites the buffer, so only the final 40960 chars
								// remain in it; lengths are bytes while reads count chars, so
								// multibyte text shifts the boundary.
								streamReader.ReadBlock(cbBufferToReadInto, 0, MAX_LOG_UPLOAD_SIZE);
								blocksRequired--;
							}
							tailStartIndex = cbStartPoint;
						}
						else
						{
							tailStartIndex = 0;
							streamReader.ReadBlock(cbBufferToReadInto, 0, (int)oFileInfo.Length);
						}

						streamReader.Close();
						// The marker is the offset where the tail starts; a short file leaves
						// unused buffer slots as '\0' chars, which are stripped later.
						strLogContent = string.Format("LOG TAIL STARTS AT ({0})={1}", tailStartIndex, new string(cbBufferToReadInto));

						// This string always holds the fixed header text, so this branch is never
						// taken.
						if (string.IsNullOrEmpty(strLogContent))
						{
							Delete(LastLogFilePathName);	//Log File is basically empty (Cant be bothered to sent junk data)
							LastLogFilePathName = GetLastUsedLogFilePath();
						}
						else
						{
							sEmailBody.AppendFormat("Last ErrorLog({0}) On Handheld({1}){2}{3}", Path.GetFileName(LastLogFilePathName), PelmeDor.Mobile.Common.Device.DeviceInfo.CurrentDevice.DeviceID, Environment.NewLine, strLogContent);
						}
					}
				}
			}
			catch (Exception)
			{
				LastLogFilePathName = "";
			}
			string logText = sEmailBody.ToString();

			// Remove non-printing control characters from the log text, keeping its line breaks.
			logText = Regex.Replace(logText, @"[\x00-\x09\x0B\x0C\x0E-\x1F\x7F]", "");

			return logText;
		}

		/// <summary>
		/// Private class to delete oldest log file.
		/// By specifying icomparable the list of log file names is sorted 
		/// by name.
		/// It is assumed that log file names will be sorted by date in 
		/// ascending order, so that the oldest file is at the end of the list. 
		/// </summary>
		private class Logfile : IComparable
		{
			private string path;
			public Logfile(string path)
			{
				this.path = path;
			}
			public void Delete()
			{
				File.Delete(path);
			}
			public int CompareTo(object obj)
			{
				// The argument is compared against this instance, reversing the order so the
				// newest names sort first.
				return ((Logfile)obj).path.CompareTo(path);
			}
		}
	
		/// <summary>
		/// Different types of flushing the buffer to disk.
		/// </summary>
		public enum LogFlushType
		{
			/// <summary>
			/// Opens and closes the log file before and after each request respectively.
			/// </summary>
			AutoClose = 0,
	
			/// <summary>
			/// Opens the log file before each request, leaves the file open and flushes the buffer to disk.
			/// </summary>
			AutoFlush = 1,
	
			/// <summary>
			/// Opens the log file before the first request, leaves the file open and a call must add to 
			/// write the buffer to disk. 
			/// </summary>
			Manual = 2
		}
	}
}
