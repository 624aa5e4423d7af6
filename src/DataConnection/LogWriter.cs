/*
 * Writes logs to disk: each error text gets its own timestamped file in a per-day folder, while
 * sharing transactions are appended to one file per day. Both methods swallow any exception, so a
 * failed write is silently dropped.
 */
using JW_Scheduler.UI_Objects;
using System;
using System.Collections.Generic;
using System.IO;

namespace JW_Scheduler.DataConnection
{
    public static class LogWriter
    {
        public static void WriteLog(String error)
        {
            // hh is the 12-hour clock hour, so morning and afternoon times share the same digits.
            var fileName = DateTime.Now.ToString("yyyy-MM-dd_hh-mm-ss.fff") + "_ERROR_LOG.txt";
            try
            {
                Directory.CreateDirectory(ProgramConstants.LOG_FOLDER + DateTime.Now.ToString("yyyy-MM-dd"));

                File.WriteAllText(ProgramConstants.LOG_FOLDER + DateTime.Now.ToString("yyyy-MM-dd") + @"\" + fileName, error);
            }
            catch (Exception)
            {

            }
        }

        public static void WriteSharingLog(List<string> transactions)
        {
            try
            {
                Directory.CreateDirectory(ProgramConstants.SHARING_LOG_FOLDER);

                // AppendText creates the day's file when absent, so an empty list still leaves a
                // file; disposing the writer flushes the lines.
                using (StreamWriter writer = File.AppendText(ProgramConstants.SHARING_LOG_FOLDER + DateTime.Now.ToString("yyyy-MM-dd") + ".txt"))
                {

                    foreach (var transaction in transactions)
                    {
                        writer.WriteLine(transaction);
                    }
                }

            }
            catch (Exception)
            {

            }
        }
    }
}
