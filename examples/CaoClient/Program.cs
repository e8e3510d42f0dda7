// A short console host for the provider. The middleware that loads the provider can't be had
// here, so this program does its part: it creates the controller, connects it with the option
// string of its first argument, runs one call a line from standard input and disconnects at the
// end of the input.
using System;
using System.Collections;
using System.Linq;
using CaoProv.TEC.TPCL;
using ORiN2.ManagedCaoProvBase;

namespace CaoClient
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            CaoManagedProvController controller = new CaoManagedProvController();
            controller.MessageFired += message => Console.WriteLine("Message: type {0}, number {1}, text {2}, address {3}",
                message.Type, message.Number, message.Text, message.Address);
            try
            {
                controller.Connect("CaoClient", args.Length > 0 ? args[0] : string.Empty);
            }
            catch (Exception e)
            {
                Console.WriteLine("{0}: {1}", e.GetType().FullName, e.Message);
                return 1;
            }

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                try
                {
                    Console.WriteLine(Show(Run(controller, line)));
                }
                catch (Exception e)
                {
                    Console.WriteLine("{0}: {1}", e.GetType().FullName, e.Message);
                }
            }
            controller.Disconnect();
            return 0;
        }

        /// <summary>
        /// Runs one call: Execute &lt;command&gt; [&lt;value&gt;], Get &lt;variable&gt;,
        /// Put &lt;variable&gt; &lt;value&gt;, Names, or Add &lt;kind&gt; &lt;name&gt;.
        /// </summary>
        private static object Run(CaoManagedProvController controller, string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            string name = words.Length > 1 ? words[1] : null;
            string value = words.Length > 2 ? words[2] : null;
            switch (words[0])
            {
                case "Execute":
                    return controller.Execute(name, ParseValue(value));
                case "Get":
                    return controller.AddVariable(name, string.Empty).Value;
                case "Put":
                    controller.AddVariable(name, string.Empty).Value = ParseValue(value);
                    return "OK";
                case "Names":
                    return controller.get_VariableNames(string.Empty);
                case "Add":
                    switch (name)
                    {
                        case "Robot": return controller.AddRobot(value, string.Empty);
                        case "Task": return controller.AddTask(value, string.Empty);
                        case "File": return controller.AddFile(value, string.Empty);
                        case "Extension": return controller.AddExtension(value, string.Empty);
                        case "Command": return controller.AddCommand(value, string.Empty);
                    }
                    break;
            }
            throw new ArgumentException("Unknown call: " + line.Trim());
        }

        /// <summary>
        /// A string in double quotes, one integer (int), integers separated by commas (int[]), or
        /// nothing (null); any other text is a string.
        /// </summary>
        private static object ParseValue(string text)
        {
            if (text == null)
            {
                return null;
            }
            if (text.Length >= 2 && text.StartsWith("\"") && text.EndsWith("\""))
            {
                return text.Substring(1, text.Length - 2);
            }
            int number;
            if (int.TryParse(text, out number))
            {
                return number;
            }
            string[] items = text.Split(',');
            int unused;
            if (items.All(item => int.TryParse(item, out unused)))
            {
                return items.Select(int.Parse).ToArray();
            }
            return text;
        }

        private static string Show(object result)
        {
            if (result == null)
            {
                return "(null)";
            }
            IEnumerable items = result as IEnumerable;
            return items != null && !(result is string) ? string.Join(", ", items.Cast<object>()) : result.ToString();
        }
    }
}
