/*
 * Reads option values from the command-line array: each method finds a flag ("-p", "-u" or "-tk")
 * and returns or applies the element right after it.
 */
using System;
using Zentato.Publisher.Model.Commom.Entities;

namespace Zentato.Publisher.Infraestructure.Helpers
{
    public static class StartupArgs
    {
        public static string GetIntegrationFilePath(string[] args)
        {
            // IndexOf gives -1 when the flag is absent, so the value index becomes 0. The check
            // rejects that case and a flag in the last position. For example, {"-p", "\"C:\\f\""}
            // gives index 1 and returns C:\f.
            var indexCommand = Array.IndexOf(args, "-p") + 1;

            if (indexCommand < 1 || indexCommand > args.Length - 1)
                return string.Empty;

            return args[indexCommand].Replace("\"", "");
        }

        public static void SetInitializationProperties(string[] args, PublisherConfig publisherConfig)
        {
            var indexCommand = Array.IndexOf(args, "-u") + 1;
            if (indexCommand < 1 || indexCommand > args.Length - 1)
                return;

            // The "-u" value, with its quotes removed, becomes the save-copy folder and also turns
            // on upload-only and continue-publication.
            publisherConfig.SetSaveCopyFolder(args[indexCommand].Replace("\"", ""));
            publisherConfig.SetUploadOnly(true);
            publisherConfig.SetContinuePublication(true);
        }

        public static string GetJwt(string[] args)
        {
            var indexCommand = Array.IndexOf(args, "-tk") + 1;
            // we need only the next param, that must be the value after jwt parameter
            if (indexCommand < 1 || indexCommand > args.Length - 1)
                return string.Empty;

            // Unlike the other options, quotes are not stripped here.
            return args[indexCommand];
        }
    }
}
