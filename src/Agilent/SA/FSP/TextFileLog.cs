using Keysight.Ccl.Api;
using System;
using System.IO;
using System.Text;

namespace Agilent.SA.FSP
{
    /// <summary>
    /// Helper class to write commands sent to the instrument in to a file.
    /// Events are provided to clear error queue in the log file, 
    /// and page up/down PC panel description.
    /// </summary>
    public static class TextFileLog
    {
        /// <summary>
        /// message category constants
        /// </summary>		
        public const string Command = "Command";
		public const string ParserIn = "Parser Input";
		public const string ParserOut = "Parser Output";
        public const string Error = "Cmd Error";
        public const string ParmError = "Param Error";
        public const string Comment = "Comment";
        public const string ScpiSend = "Scpi Send";
        public const string ScpiResponse = "Scpi Response";
        public const string CommandNotSupported = "Cmd not Supported";
        public const string State = "State";
        public const string Statusbyte = "StatusByte";

        public static string filePath = @"c:\commandLog.txt";
        public static string tempFilePath = @"c:\commandLogTemp.txt";
        private static FileStream outFile = null;
        /// <summary>
        /// Bit map for m_logLevel: 1 = command errors and unsupported commands, 2 = parameter
        /// errors, 4 = comments and parameters, 8 = commands, 16 = parser input and output, 32 =
        /// SCPI traffic, 64 = state, 128 = status byte.
        /// </summary>
        private static int m_logLevel = 3; // Command errors (0x01) and parameter errors (0x02) are logged by default.
        /// <summary>
        /// Occurs when when asking clear the accumulated error messages
        /// </summary>
        public static event EventHandler ClearErrors;
        /// <summary>
        /// Occurs when when page down log description panel
        /// </summary>
        public static event EventHandler PageDown;
        /// <summary>
        /// Occurs when when page up log description panel
        /// </summary>
        public static event EventHandler PageUp;
        /// <summary>
        /// Occurs to refresh the display.
        /// </summary>
        public static event EventHandler Refresh;

        /// <summary>
        /// Every record is exactly lineLength bytes: 254 padded or cut characters plus CRLF. The
        /// trimming code depends on this fixed size to find record boundaries.
        /// </summary>
        public const int lineLength = 256;
        /// <summary>
        /// 10 MiB = 10,485,760 bytes, which is 40,960 records of 256 bytes. This equals
        /// maxNumLines.
        /// </summary>
        public const int maxFileSize = 1024 * 1024 * 10;
        public const int maxNumLines = 1024 * 40;
        /// <summary>
        /// Trimming drops the oldest 1000 records, i.e. 256,000 bytes.
        /// </summary>
        public const int linesToTrim = 1000;
        /// <summary>
        /// Shared read buffer. It is only touched from CheckFileSize, which runs under syncHandle.
        /// </summary>
        private static byte[] buff = new byte[lineLength];
        public static object syncHandle = new object();

        /// <summary>
        /// Opens the Command Logger. 
        /// </summary>
        /// <param name="createNew">if set to <c>true</c> then log existing log file will be overwritten.</param>
        public static void Open(bool createNew)
        {
            try
            {
                // FileShare.Read lets other readers view the log while it stays open for writing
                // here.
                lock (syncHandle)
                {
                    if (createNew)
                    {
                        outFile = File.Open(filePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
                    }
                    else
                    {
                        outFile = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
                        outFile.Seek(0, SeekOrigin.End);
                    }
                }
            }
            catch (Exception e)
            {
                // On failure logging stays off, because a null outFile makes every Log method
                // return false. The cause is wrapped in an InstrumentException.
                outFile = null;
                throw new InstrumentException(ScpiStatusNumber.IoError_OperationComplete, e);
            }
        }

        /// <summary>
        /// Logs the command.
        /// </summary>
        /// <param name="command">The SCPI command string.</param>
        /// <param name="timeStamp">The time it was sent.</param>
        /// <returns> True if command was actually written to the file, false otherwise ( such as Logging is turned off) </returns>
        public static bool LogCommand(string command, DateTime timeStamp)
        {
            // Each Log method writes only when the file is open and its bit in m_logLevel is set.
            // Otherwise it writes nothing and returns false.
            if ((outFile != null) && ((m_logLevel & 8) != 0) )
            {
                WriteLine(timeStamp.ToString("HH:mm:ss:fff") + "|" + Command + "|" + command);
                return true;
            }
            else
            {
                return false;
            }
        }
		
        /// <summary>
        /// Logs the Parser Input Data
        /// </summary>
        /// <param name="input">The raw byte string that came into the parser.</param>
        /// <param name="timeStamp">The time it was sent.</param>
        /// <returns> True if command was actually written to the file, false otherwise ( such as Logging is turned off) </returns>
        public static bool LogInput(string input, DateTime timeStamp)
        {
            if ((outFile != null) && (( m_logLevel & 16) != 0 ))
            {
                WriteLine(timeStamp.ToString("HH:mm:ss:fff") + "|" + ParserIn + "|" + input);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Logs the Parser Output
        /// </summary>
        /// <param name="output">The string after retrieval from the query char queue.</param>
        /// <param name="timeStamp">The time it was received.</param>
        /// <returns> True if command was actually written to the file, false otherwise ( such as Logging is turned off) </returns>
        public static bool LogOutput(string output, DateTime timeStamp)
        {
            if ((outFile != null) && ((m_logLevel & 16) != 0))
            {
                WriteLine(timeStamp.ToString("HH:mm:ss:fff") + "|" + ParserOut + "|" + output);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Logs the command error.
        /// </summary>
        /// <param name="error">The error.</param>
        /// <param name="timeStamp">The time error occurred.</param>
        /// <returns> True if error was actually written to the file, false otherwise ( such as Logging is turned off) </returns>
        public static bool LogCommandError(string error, DateTime timeStamp)
        {
            if ((outFile != null) && ((m_logLevel & 1) != 0) )
            {
                WriteLine(timeStamp.ToString("HH:mm:ss:fff") + "|" + Error + "|" + error);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Logs the command parameter error.
        /// </summary>
        /// <param name="error">The error.</param>
        /// <param name="timeStamp">The time error occurred.</param>
        /// <returns> True if error was actually written to the file, false otherwise ( such as Logging is turned off) </returns>
        public static bool LogParameterError(string error, DateTime timeStamp)
        {
            if ((outFile != null) && ((m_logLevel & 2) != 0) )
            {
                WriteLine(timeStamp.ToString("HH:mm:ss:fff") + "|" + ParmError + "|" + error);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Logs a comment.
        /// </summary>
        /// <param name="cmt">The comment to log.</param>
        /// <returns> True if error was actually written to the file, false otherwise ( such as Logging is turned off) </returns>
        public static bool LogComment(string cmt)
        {
            if ((outFile != null) && ((m_logLevel & 4) != 0))
            {
                WriteLine(System.DateTime.Now.ToString("HH:mm:ss:fff") + "|" + Comment + "|" + cmt);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Logs a parameter and its value.
        /// </summary>
        /// <param name="par">The parameter to log.</param>
        /// <param name="val">The value to log.</param>
        /// <returns> True if it was actually written to the file, false otherwise ( such as Logging is turned off) </returns>
        public static bool LogParameter(string par,string val)
        {
            if ((outFile != null) && ((m_logLevel & 4) != 0))
            {
                WriteLine(System.DateTime.Now.ToString("HH:mm:ss:fff") + "|" + par);
                // The format of 12 spaces produces a blank field as wide as "HH:mm:ss:fff", so the
                // value lines up under its parameter name.
                WriteLine(System.DateTime.Now.ToString("            ") + "|" + val);

                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Logs the scpi transactions.
        /// </summary>
        /// <param name="scpi">The scpi string sent or received</param>
        /// <param name="output">if set to <c>true</c> indicating the scpi string is sent, this transaction is to the instrument.</param>
        /// <param name="stamp">The time at which this transaction occurred.</param>
        /// <returns></returns>
        public static bool LogScpi(string scpi, bool output, DateTime stamp)
        {
            string msg;

            // The direction label is chosen before the level check, so it is built even when
            // nothing gets written.
            if (output)
                msg = ScpiSend + "|";
            else
                msg = ScpiResponse + "|";

            if ((outFile != null) && ((m_logLevel & 32) != 0))
            {
                WriteLine(stamp.ToString("HH:mm:ss:fff") + "|" + msg + scpi);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Logs the state.
        /// </summary>
        /// <param name="state">The state.</param>
        /// <param name="stamp">The stamp.</param>
        /// <returns></returns>
        public static bool LogState(string state, DateTime stamp)
        {
            if ((outFile != null) && ((m_logLevel & 64) != 0))
            {
                WriteLine(stamp.ToString("HH:mm:ss:fff") + "|" + State + "|" + state);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Logs the status byte.
        /// </summary>
        /// <param name="info">Additional Info.</param>
        /// <param name="stamp">The stamp.</param>
        /// <returns></returns>
        public static bool LogStatusByte(string info, DateTime stamp)
        {
            if ((outFile != null) && ((m_logLevel & 128) != 0))
            {
                WriteLine(stamp.ToString("HH:mm:ss:fff") + "|" + Statusbyte + "|" + info);
                return true;
            }
            else
            {
                return false;
            }
        }        

        /// <summary>
        /// Logs the command not supported.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="stamp">The stamp.</param>
        /// <returns></returns>
        public static bool LogCommandNotSupported(string command, DateTime stamp)
        {
            if ((outFile != null) && ((m_logLevel & 1) != 0))
            {
                WriteLine(stamp.ToString("HH:mm:ss:fff") + "|" + CommandNotSupported + "|" + command);
                return true;
            }
            else
            {
                return false;
            }
        }

        static void WriteLine(string text)
        {
            lock (syncHandle)
            {
                if (outFile == null)
                {
                    return;
                }

                // Forces the text to 254 characters; for example, a 300-character entry keeps only
                // its first 254. ASCII encoding gives one byte per character, so the byte count
                // equals lineLength after CRLF is appended.
                if (text.Length < (lineLength - 2))
                {
                    text = text.PadRight(lineLength - 2);
                }
                else if (text.Length > (lineLength - 2))
                {
                    text = text.Substring(0, (lineLength - 2));
                }
                try
                {
                    text += "\r\n";
                    outFile.Write(Encoding.ASCII.GetBytes(text), 0, lineLength);
                    // Flushing every record means the length CheckFileSize reads from disk
                    // includes this record.
                    outFile.Flush();
                    // Errors are swallowed here, so a failing log write never reaches the caller.
                    CheckFileSize();
                }
                catch (Exception)
                {
                }
            }
        }

        private static void CheckFileSize()
        {
            FileInfo info = new FileInfo(filePath);

            // Past 10 MiB, the log is rewritten without its oldest records. The remainder is
            // copied to a temporary file, which then replaces the log.
            if (info.Length > maxFileSize)
            {
                try
                {
                    outFile.Flush();
                    outFile.Close();

                    // Reopened read-only for the copy. The writable handle was closed just before.
                    outFile = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read);

                    outFile.Seek(lineLength * linesToTrim, SeekOrigin.Begin);

                    FileStream tempFile = File.Open(tempFilePath, FileMode.Create, FileAccess.Write, FileShare.Read);

                    // Copies whole 256-byte records only. A trailing partial record is not carried
                    // over.
                    while (outFile.Position <= outFile.Length - lineLength)
                    {
                        outFile.Read(buff, 0, lineLength);

                        string text = Encoding.ASCII.GetString(buff, 0, lineLength);

                        tempFile.Write(buff, 0, lineLength);

                        tempFile.Flush();
                    }

                    outFile.Close();
                    tempFile.Close();

                    File.Delete(filePath);
                    File.Move(tempFilePath, filePath);
                    File.Delete(tempFilePath);

                    // Reopened for writing and positioned at the end, so new records follow the
                    // kept ones.
                    outFile = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
                    outFile.Seek(0, SeekOrigin.End);
                }
                catch (Exception)
                {
                    // Any failure while trimming turns logging off until Open is called again.
                    outFile = null;
                }
            }
        }

        /// <summary>
        /// Clears the contents of the log.
        /// </summary>
        public static void ClearLog()
        {
            lock (syncHandle)
            {
                try
                {
                    // Only clears when the log is open. The file is deleted and recreated empty
                    // under the same path.
                    if (outFile != null)
                    {
                        outFile.Close();

                        File.Delete(filePath);

                        outFile = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read);
                    }
                }
                catch (Exception)
                {
                    outFile = null;
                }
            }
        }

        /// <summary>
        /// Closes the Logger.
        /// </summary>
        public static void CloseLogger()
        {
            lock (syncHandle)
            {
                if (outFile != null)
                {
                    try
                    {
                        outFile.Flush();
                        outFile.Close();
                    }
                    finally
                    {
                        outFile = null;
                    }
                }
            }
        }

        /// <summary>
        /// Get/Set the Logging Level.
        /// </summary>
        /// <value>The log detail.</value>
        public static int LogDetail
        {
            set { m_logLevel = value; }
            get { return m_logLevel; }
        }

        /// <summary>
        /// To raise the event ClearErrors.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <remarks>used internally by FSP application</remarks>
        public static void RaiseClearErrors(object sender)
        {
            // Does nothing when no handler is attached. The same holds for the other Raise
            // methods.
            if (ClearErrors != null)
            {
                ClearErrors(sender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// To raise the event PageDown
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <remarks>used internally by FSP application</remarks>
        public static void RaisePageDown(object sender)
        {
            if (PageDown != null)
            {
                PageDown(sender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// To raise the event PageUp 
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <remarks>used internally by FSP application</remarks>
        public static void RaisePageUp(object sender)
        {
            if (PageUp != null)
            {
                PageUp(sender, EventArgs.Empty);
            }
        }

        /// <summary>
        /// To raise the event Refresh
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <remarks>used internally by FSP application</remarks>
        public static void RaiseRefresh(object sender)
        {
            if (Refresh != null)
            {
                Refresh(sender, EventArgs.Empty);
            }
        }

    }
}
