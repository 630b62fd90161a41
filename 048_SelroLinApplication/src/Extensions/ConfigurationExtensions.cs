namespace SelroLin.Application.Extensions;

internal static class ConfigurationExtensions
{
    /// <summary>
    ///     Get product code from parameters
    /// </summary>
    /// <param name="args">Parameters</param>
    /// <returns>Product code</returns>
    public static string? GetProductCode(this string[] args)
    {
        // Returns the value after "-pc". Null is returned when the flag is missing or is the last
        // argument.
        var argumentIndex = Array.IndexOf(args, "-pc");

        // The second test is the same as argumentIndex + 1 >= args.Length, so reading the next
        // argument cannot go out of range.
        if (argumentIndex < 0 || argumentIndex + 1 > args.Length - 1)
        {
            return null;
        }

        var productCode = args[argumentIndex + 1];

        return productCode;
    }

    /// <summary>
    ///     Get library from parameters
    /// </summary>
    /// <param name="args">Parameters</param>
    /// <returns>Library</returns>
    public static string? GetLibrary(this string[] args)
    {
        var argumentIndex = Array.IndexOf(args, "-l");

        if (argumentIndex < 0 || argumentIndex + 1 > args.Length - 1)
        {
            return null;
        }

        var library = args[argumentIndex + 1];

        return library;
    }

    /// <summary>
    ///     Get system path from parameters
    /// </summary>
    /// <param name="args">Parameters</param>
    /// <returns>System path</returns>
    public static string? GetSystemPath(this string[] args)
    {
        // Also returns null when the path given does not exist as a directory.
        var argumentIndex = Array.IndexOf(args, "-p");

        if (argumentIndex < 0 || argumentIndex + 1 > args.Length - 1)
        {
            return null;
        }

        var systemPath = args[argumentIndex + 1];

        if (!Directory.Exists(systemPath))
        {
            return null;
        }

        return systemPath;
    }

    /// <summary>
    ///     Check if silent mode is active
    /// </summary>
    /// <param name="args">Parameters</param>
    /// <returns>True if silent mode is active</returns>
    public static bool SilentMode(this string[] args)
    {
        // The flag needs no value; its presence alone enables silent mode.
        var argumentIndex = Array.IndexOf(args, "-s");

        if (argumentIndex < 0)
        {
            return false;
        }

        return true;
    }
}
