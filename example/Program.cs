/*
 * Command-line demo that picks one of three runs from the first argument: a chunked file upload
 * that prints each progress value and the answer, an order-notification client that prints
 * messages and logs until Enter, and the grading of one student program from four files. Any other
 * argument count prints the usage to standard error and returns 2.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NorteNor.File;
using NorteNor.Order;
using NorteNor.Python;

namespace NorteNor.Example
{
    /// <summary>
    /// The library at work:
    ///   upload URL METHOD FILE [CHUNKBYTES]
    ///   order URL
    ///   grade SCORES STD EMPTY STUD
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            string cmd = args.Length > 0 ? args[0] : "";
            if (cmd == "upload" && (args.Length == 4 || args.Length == 5))
            {
                // Without a fifth argument chunks are 1024 * 1024 = 1,048,576 bytes; a fifth
                // argument that is no whole number makes long.Parse throw.
                long chunk = args.Length == 5 ? long.Parse(args[4]) : 1024 * 1024;
                var tf = new TransFile(args[3], Path.GetFileName(args[3]), DateTime.Now.ToString("yyyy-MM-dd"), chunk);
                tf.OnJinduChanged += (sender, e) => Console.WriteLine("progress: " + e.jindu);
                Console.WriteLine("answer: " + tf.transferringSys("upload", args[1], args[2]));
                return 0;
            }
            if (cmd == "order" && args.Length == 2)
            {
                var helper = new OrderHelper();
                helper.Init(args[1], new Dictionary<string, string>(),
                    message => Console.WriteLine("notification: " + message),
                    log => Console.WriteLine("log: " + log));
                helper.Connect();
                Console.WriteLine("connecting to " + helper.Url + "; Enter stops");
                // Notifications arrive through the callbacks given to Init while this waits, and
                // the connection is stopped only after Enter.
                Console.ReadLine();
                Console.WriteLine("status: " + helper.ConnectionStatus);
                helper.connection.Stop();
                return 0;
            }
            if (cmd == "grade" && args.Length == 5)
            {
                PmShiti shiti = new ProgramHelper().getShiti(args[1], args[2], args[3], args[4]);
                ProgramHelper.HzShitiFs(shiti);
                Console.Write(shiti.GetPingfenDetail("total"));
                return 0;
            }
            Console.Error.WriteLine("usage: upload URL METHOD FILE [CHUNKBYTES] | order URL | grade SCORES STD EMPTY STUD");
            return 2;
        }
    }
}
