/*
 * Holds the display names of the supported room languages, both as constants and as a list.
 */
using System.Collections.Generic;

public class Languages
{
    public List<string> Values;

    public const string ENGLISH = "English";
    public const string DUTCH = "Dutch";
    public const string FRENCH = "French";
    public const string GERMAN = "German";
    public const string ITALIAN = "Italian";
    public const string NORWEGIAN = "Norwegian";
    public const string RUSSIAN = "Russian";
    public const string SPANISH = "Spanish";
    public const string SWEDISH = "Swedish";

    /// <summary>
    /// The list is built in the order the constants appear, with English first. Each instance
    /// builds its own list, so changing one instance's Values leaves the others untouched.
    /// </summary>
    public Languages()
    {
        Values = new List<string>();
        Values.Add(ENGLISH);
        Values.Add(DUTCH);
        Values.Add(FRENCH);
        Values.Add(GERMAN);
        Values.Add(ITALIAN);
        Values.Add(NORWEGIAN);
        Values.Add(RUSSIAN);
        Values.Add(SPANISH);
        Values.Add(SWEDISH);
    }
}
