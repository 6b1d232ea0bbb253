using System;using System.Collections.Generic;using System.Linq;using System.Text;using Microsoft.Xna.Framework.Storage;using System.IO;
 namespace Zombie { 
     public static class exceptionHandler
    {
         /// <summary>
         /// Never returns normally. It logs the exception and then throws a new one with the
         /// original as its InnerException.
         /// </summary>
         public static void handle(Exception e)
         {
             // write log
             try
             {
                 // Appends to error.log in the title folder. Any failure to write is swallowed so
                 // that the rethrow below still happens.
                 string logFile = System.IO.Path.Combine(StorageContainer.TitleLocation, "error.log");
                 // Create an instance of StreamWriter to write text to a file.
                 using (TextWriter tw = new StreamWriter(logFile, true))
                 {
                     // Write to the file using StreamWriter class.
                     tw.WriteLine("Exception occurred at " + DateTime.Now.ToString());
                     tw.WriteLine("Exception source: " + e.Source);
                     tw.WriteLine("Message: " + e.Message);
                     tw.WriteLine("Stack trace: " + e.StackTrace);
                 }
             }
             catch
             {
                 // unable to write the log, ignore
             }
             // pass the exception along
             throw new Exception("Handled by Game1.exceptionHandler", e);
         }
     } }
