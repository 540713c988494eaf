/*
 * Hosts a Classifier from the console: it starts the classifier, waits for the user to press
 * Enter, then stops it.
 */
using LorriTo.Workflows.Classification.Process;
using System;

namespace LorriTo.Workflows.Classification.ConsoleApp
{
    class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("Press Enter to exit...");
            using (var classifier = new Classifier())
            {
                classifier.Start();
                Console.ReadLine();
                // Stop runs before the using block ends and disposes the classifier.
                classifier.Stop();
            }
        }
    }
}
