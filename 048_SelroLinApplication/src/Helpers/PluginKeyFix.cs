/*
 * Maps a plugin key through a fixed table, returning the replacement when listed and the key
 * unchanged otherwise, matching exactly.
 */
namespace SelroLin.Application.Helpers;

public class PluginKeyFix
{
    private static string[][] fromToCollection = new string[][]
    {
        new string[] {"002126", "002122"}     
    };

	public PluginKeyFix()
	{
	}

    public static string ToKey(string fromKey)
    {
        foreach (var arr in fromToCollection)
        {
            if (fromKey.Equals(arr[0]))
            {
                return arr[1];
            }
        }

        return fromKey;
    }
}
